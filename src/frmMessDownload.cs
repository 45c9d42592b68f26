using System.Windows.Forms;

namespace IxviVan
{
    public class frmMessDownload : Form
    {
    }
}
