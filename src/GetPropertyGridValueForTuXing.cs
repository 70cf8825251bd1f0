/*
 * Holds the editable properties of one drawn shape for a property grid: text, font, the text,
 * background and border colors, border width and line style, plus position, size and rotation
 * angle. Attributes group them into 1.基本信息 and 2.坐标参数 with Chinese display names, and the numeric
 * prefixes make the categories sort in that order. Every property is a plain getter and setter
 * over a private field with no validation, so the grid can store any value, including negative
 * sizes or a null font.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DXApplication2
{
    //复杂属性表格设置
    public class GetPropertyGridValueForTuXing
    {
        /// <summary>
        /// Border line styles, which the grid shows as a drop-down. Declaration order gives the
        /// values 0 to 9, so 实线, the constructor default, is also default(BorderTypeS).
        /// </summary>
        public enum BorderTypeS
        {
            实线,
            虚线1,
            虚线2,
            点1,
            点2,
            一长一短1,
            一长一短2,
            一长两短1,
            一长两短2,
            两长一短,
        }

        private string _TEXT;
        private Font _Font;

        /// <summary>
        /// _cl is the text color, _cl1 the background color and _cl2 the border color, as the
        /// descriptions on their properties state.
        /// </summary>
        private Color _cl;

        private Color _cl1;

        private Color _cl2;

        /// <summary>
        /// Border width in whole units; no range is enforced, and the default constructor sets 2.
        /// </summary>
        private int _BorderSize;

        private BorderTypeS _BorderType;
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("图形的文本（可修改）"),
         DisplayName("文本"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public string TEXT
        {
            get
            {
                return _TEXT;
            }
            set
            {
                _TEXT = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前图形的字体（可修改）"),
         DisplayName("字体"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public Font Font
        {
            get
            {
                return _Font;
            }
            set
            {
                _Font = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前文字颜色（可修改）"),
         DisplayName("文字颜色"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public Color cl
        {
            get
            {
                return _cl;
            }
            set
            {
                _cl = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前图形背景色（可修改）"),
         DisplayName("背景色"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public Color cl1
        {
            get
            {
                return _cl1;
            }
            set
            {
                _cl1 = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前图形边框色（可修改）"),
         DisplayName("边框色"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public Color cl2
        {
            get
            {
                return _cl2;
            }
            set
            {
                _cl2 = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前图形边框线形（可修改）"),
         DisplayName("边框线形"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public BorderTypeS BorderType
        {
            get
            {
                return _BorderType;
            }
            set
            {
                _BorderType = value;
            }
        }
        [CategoryAttribute("1.基本信息"),
        DescriptionAttribute("当前图形边框大小（可修改）"),
         DisplayName("边框大小"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public int BorderSize
        {
            get
            {
                return _BorderSize;
            }
            set
            {
                _BorderSize = value;
            }
        }

        /// <summary>
        /// Position, size and angle are floats whose backing fields are declared further down, next
        /// to their initializers.
        /// </summary>
        [CategoryAttribute("2.坐标参数"),
        DescriptionAttribute("当前选中对象的位置（可修改）"),
         DisplayName("X轴坐标"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public float KJPositionX
        {
            get
            {
                return _KJPositionX;
            }
            set
            {
                _KJPositionX = value;
            }
        }
        [CategoryAttribute("2.坐标参数"),
        DescriptionAttribute("当前选中对象的位置（可修改）"),
         DisplayName("Y轴坐标"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public float KJPositionY
        {
            get
            {
                return _KJPositionY;
            }
            set
            {
                _KJPositionY = value;
            }
        }
        [CategoryAttribute("2.坐标参数"),
        DescriptionAttribute("当前选中对象的宽（可修改）"),
         DisplayName("宽度"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public float KJSizeX
        {
            get
            {
                return _KJSizeX;
            }
            set
            {
                _KJSizeX = value;
            }
        }
        [CategoryAttribute("2.坐标参数"),
        DescriptionAttribute("当前选中对象的高度（可修改）"),
         DisplayName("高度"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public float KJSizeY
        {
            get
            {
                return _KJSizeY;
            }
            set
            {
                _KJSizeY = value;
            }
        }
        [CategoryAttribute("2.坐标参数"),
        DescriptionAttribute("当前选中对象的角度（可修改）"),
         DisplayName("旋转角度"), BrowsableAttribute(true), ReadOnlyAttribute(false)]
        public float KJAngle
        {
            get
            {
                return _KJAngle;
            }
            set
            {
                _KJAngle = value;
            }
        }

        /// <summary>
        /// Defaults: empty text, null font, black text, a 100 by 100 size at 0,0 with no rotation,
        /// a ForestGreen background, a White border of width 2, and a solid line. Argument order
        /// differs from the grid's property order, so size comes before position, and the
        /// background color comes before the border color.
        /// </summary>
        public GetPropertyGridValueForTuXing()
            : this(String.Empty, null, Color.Black, 100, 100, 0, 0, 0,
                  Color.ForestGreen, Color.White, 2, BorderTypeS.实线)
        {
        }


        /// <summary>
        /// These initializers run before any constructor body, but both constructors end in the
        /// full one, which overwrites them, so the effective defaults are the arguments passed
        /// above.
        /// </summary>
        private float _KJSizeX = 100;
        private float _KJSizeY = 100;
        private float _KJPositionX = 0;
        private float _KJPositionY = 0;
        private float _KJAngle = 0;

        /// <summary>
        /// Copies each argument into its field. The three colors go through their property setters,
        /// which perform the same plain assignment.
        /// </summary>
        public GetPropertyGridValueForTuXing(string TEXT, Font Font, Color cl, float KJSizeX, float KJSizeY, float KJPositionX, float KJPositionY, float KJAngle, Color cl1, Color cl2, int BorderSize, BorderTypeS BorderType)
        {
            this._TEXT = TEXT;
            this._Font = Font;
            this.cl = cl;
            this.cl1 = cl1;
            this.cl2 = cl2;
            this._KJSizeX = KJSizeX;
            this._KJSizeY = KJSizeY;
            this._KJPositionX = KJPositionX;
            this._KJPositionY = KJPositionY;
            this._KJAngle = KJAngle;
            this._BorderSize = BorderSize;
            this._BorderType = BorderType;
        }



    }
}
