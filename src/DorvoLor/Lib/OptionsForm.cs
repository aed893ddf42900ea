/*
 * Shows a UserOptions object in a property grid and passes each edit on to subscribers through the
 * PropertyEventHandler event. The grid is filled in the Load handler, not in the constructor, and
 * it edits the passed-in object itself. Two helper classes change how colors are edited: one turns
 * off ColorConverter's list of standard values, and the other opens a ColorDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using DorvoLor.Logger.Logging;

namespace DorvoLor.Lib
{
    /// <summary>
    /// With standard values reported as unsupported, a property grid shows no drop-down list of
    /// named colors for a property that uses this converter.
    /// </summary>
    internal class MyTypeConverter : ColorConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false; // for the colorpopup
        }
    }

    /// <summary>
    /// A TypeEditor to show a ColorDialog used to select extended colors
    /// </summary>
    internal class MyColorEditor : UITypeEditor
    {
        /// <summary>
        /// Modal makes the grid show a button that calls EditValue.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// False means the grid draws no color swatch beside the value.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        /// <summary>
        /// Opens the dialog seeded with the current color. The value must be a Color, because the
        /// cast throws on null or any other type.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (ColorDialog c = new ColorDialog { Color = (Color)value })
            {
                // A cancelled dialog keeps the option's value.
                return c.ShowDialog() == DialogResult.OK ? c.Color : value;
            }
        }
    }

    public partial class OptionsForm : Form
    {
        private static readonly SimpleLogger Logger = new SimpleLogger();

        /// <summary>
        /// The grid edits this object in place; when it is null, the grid stays empty.
        /// </summary>
        private UserOptions _options;

        public OptionsForm(UserOptions options)
        {
            InitializeComponent();

            _options = options;

            propertyGridOptions.PropertyValueChanged += PropertyChanged;
        }

        public event EventHandler<PropertyValueChangedEventArgs> PropertyEventHandler;

        protected virtual void OnPropertyEventHandler(PropertyValueChangedEventArgs e)
        {
            // Copying the delegate first means a subscriber that unsubscribes between the null
            // check and the call cannot cause a NullReferenceException.
            EventHandler<PropertyValueChangedEventArgs> handler = PropertyEventHandler;
            if (handler != null)
            {
                // Subscribers receive this form as sender, not the grid.
                handler(this, e);
            }
        }

        /// <summary>
        /// Handles the event that occurs when the options window is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionsFormLoad(object sender, EventArgs e)
        {
            try
            {
                if (_options != null)
                {
                    propertyGridOptions.SelectedObject = _options;
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Raises the property event when the properties are changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            try
            {
                // An exception thrown by a subscriber is logged here and does not escape the
                // grid's event.
                OnPropertyEventHandler(e);
            }
            catch (Exception ex)
            {
                Logger.AddLog(LogEntryType.Error, MethodBase.GetCurrentMethod(), ex);
            }
        }
    }

}
