using System.Windows.Forms;

namespace DorvoLor.Lib
{
    /// <summary>
    /// Grid column whose cells are DataGridViewProgressCells, so a bound MainForm.AnimationCell
    /// value is painted as volume-profile bar, text and equaliser.
    /// </summary>
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            CellTemplate = new DataGridViewProgressCell();
        }
    }
}
