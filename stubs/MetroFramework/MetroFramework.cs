// Stand-in for MetroFramework (Forms, Controls, Components), which no package registry serves.
// Only the types and members the program's files call; each control is its Windows Forms twin,
// and the Metro styling properties are kept but draw nothing of their own.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle { Default, Black, White, Silver, Blue, Green, Lime, Teal, Orange, Brown, Pink, Magenta, Purple, Red, Yellow }
    public enum MetroThemeStyle { Default, Light, Dark }
    public enum MetroButtonSize { Small, Medium, Tall }
    public enum MetroButtonWeight { Light, Regular, Bold }
    public enum MetroTextBoxSize { Small, Medium, Tall }
}

namespace MetroFramework.Components
{
    public class MetroStyleManager : Component { }

    public class MetroToolTip : ToolTip
    {
        public MetroToolTip() { }
        public MetroToolTip(IContainer container) : base(container) { }
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public MetroStyleManager StyleManager { get; set; }
    }
}

namespace MetroFramework.Forms
{
    public enum MetroFormBorderStyle { None, FixedSingle }

    public class MetroForm : Form
    {
        bool resizable = true;
        MetroFormBorderStyle borderStyle = MetroFormBorderStyle.None;

        public MetroForm()
        {
            StartPosition = FormStartPosition.CenterParent;
        }

        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }

        public bool Resizable
        {
            get { return resizable; }
            set { resizable = value; ApplyBorder(); }
        }

        public MetroFormBorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; ApplyBorder(); }
        }

        /// <summary>
        /// Gives the window a standard Windows Forms frame, sizable with a maximize box only while
        /// Resizable is true, and never reads the stored MetroFormBorderStyle, whereas
        /// MetroFramework's own form is borderless and draws its frame itself.
        /// </summary>
        void ApplyBorder()
        {
            FormBorderStyle = resizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            MaximizeBox = resizable;
        }
    }
}

namespace MetroFramework.Controls
{
    public class MetroButton : Button
    {
        public MetroButtonSize FontSize { get; set; }
        public MetroButtonWeight FontWeight { get; set; }
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseSelectable { get; set; }
        public bool Highlight { get; set; }
    }

    public class MetroLabel : Label
    {
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
    }

    public class MetroToggle : CheckBox
    {
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseSelectable { get; set; }
    }

    public class MetroProgressBar : ProgressBar
    {
        public ProgressBarStyle ProgressBarStyle
        {
            get { return base.Style; }
            set { base.Style = value; }
        }
        public new MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
    }

    /// <summary>
    /// A text box with the optional button at its right edge; clicking it raises ButtonClick.
    /// </summary>
    public class MetroTextBox : TextBox
    {
        public MetroTextBox()
        {
            CustomButton = new MetroButton { Visible = false, Cursor = Cursors.Default, TabStop = false };
            CustomButton.Click += (s, e) => ButtonClick?.Invoke(this, e);
            Controls.Add(CustomButton);
        }

        public MetroButton CustomButton { get; }
        public event EventHandler ButtonClick;

        public bool ShowButton
        {
            get { return CustomButton.Visible; }
            set { CustomButton.Visible = value; }
        }

        public MetroTextBoxSize FontSize { get; set; }
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseSelectable { get; set; }
        public string WaterMark { get; set; }
        public Color WaterMarkColor { get; set; }
        public Font WaterMarkFont { get; set; }
        public bool DisplayIcon { get; set; }
        public Image Icon { get; set; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int side = ClientSize.Height;
            CustomButton.Bounds = new Rectangle(ClientSize.Width - side, 0, side, side);
        }
    }
}
