using System.Windows.Forms;

namespace IxviVan
{
    public class frmGenerateFileList : Form
    {
    }
}
