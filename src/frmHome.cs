using System.Windows.Forms;

namespace IxviVan
{
    public class frmHome : Form
    {
    }
}
