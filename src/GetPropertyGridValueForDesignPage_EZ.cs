/*
 * Holds one editable string shown in a property grid under category 基本信息 with display name 场景名称.
 * The parameterless constructor starts it as an empty string.
 */
using System;
using System.ComponentModel;

namespace DXApplication2
{
    //复杂属性表格设置
    public class GetPropertyGridValueForDesignPage_EZ
    {
        private string _EN;

        [CategoryAttribute("基本信息"),
        DescriptionAttribute("简化的画板属性，详细信息可点击场景标题查看！"),
          DisplayName("场景名称"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public string EN
        {
            get
            {
                return _EN;
            }
            set
            {
                _EN = value;
            }
        }
        public GetPropertyGridValueForDesignPage_EZ()
            : this(String.Empty)
        {
        }
        /// <summary>
        /// Stores the value without checks, so a null is kept as given.
        /// </summary>
        public GetPropertyGridValueForDesignPage_EZ(string EN)
        {
            this._EN = EN;
        }
    }
}
