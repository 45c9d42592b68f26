using System.Windows.Forms;

namespace IxviVan
{
    public class frmMameDownload : Form
    {
    }
}
