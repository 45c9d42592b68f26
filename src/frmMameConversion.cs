using System.Windows.Forms;

namespace IxviVan
{
    public class frmMameConversion : Form
    {
    }
}
