using System.Windows.Forms;

namespace IxviVan
{
    internal class frmDownloadLibrary : Form
    {
        public ApplicationConfig config;
        public ApplicationData.LIBRERIA libreria;
        public Utility utility;
        public WebBrowser browser;
    }
}
