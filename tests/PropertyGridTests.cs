/*
 * Reads two property-holder classes through TypeDescriptor and checks the category and display
 * name of every exposed property, in order. It also checks that setting a value through a
 * descriptor changes the underlying member.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DXApplication2;
using Xunit;

// Both classes are read by a PropertyGrid through TypeDescriptor, as here.
public class PropertyGridTests
{
    [Fact]
    public void ShapePropertiesAreGroupedNamedAndEditable()
    {
        GetPropertyGridValueForTuXing shape = new GetPropertyGridValueForTuXing();
        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(shape);

        Assert.Equal(
            new[] { "1.基本信息/文本", "1.基本信息/字体", "1.基本信息/文字颜色", "1.基本信息/背景色", "1.基本信息/边框色", "1.基本信息/边框线形", "1.基本信息/边框大小",
                "2.坐标参数/X轴坐标", "2.坐标参数/Y轴坐标", "2.坐标参数/宽度", "2.坐标参数/高度", "2.坐标参数/旋转角度" },
            properties.Cast<PropertyDescriptor>().Select(property => property.Category + "/" + property.DisplayName));
        // Descriptors are found by member name, not by the Chinese display name.
        properties["cl1"].SetValue(shape, Color.Red);
        properties["KJAngle"].SetValue(shape, 30f);
        Assert.Equal(Color.Red, shape.cl1);
        Assert.Equal(30f, shape.KJAngle);
    }

    [Fact]
    public void DesignPageNameIsGroupedNamedAndEditable()
    {
        GetPropertyGridValueForDesignPage_EZ page = new GetPropertyGridValueForDesignPage_EZ("场景1");
        // Single fails unless the page exposes exactly one property.
        PropertyDescriptor name = TypeDescriptor.GetProperties(page).Cast<PropertyDescriptor>().Single();

        Assert.Equal(new[] { "基本信息", "场景名称", "场景1" }, new[] { name.Category, name.DisplayName, name.GetValue(page) });
        name.SetValue(page, "场景2");
        // Written through the descriptor, the new name shows up in the EN member.
        Assert.Equal("场景2", page.EN);
    }
}
