using System.Windows.Forms;

namespace IxviVan
{
    public class frmMameExport : Form
    {
    }
}
