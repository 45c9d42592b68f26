using System.Windows.Forms;

namespace IxviVan
{
    public class frmMameDowngrade : Form
    {
    }
}
