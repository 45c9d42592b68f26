using System.Windows.Forms;

namespace IxviVan
{
    internal class frmTimecodeEdit : Form
    {
        public frmMain main;
        public Utility utility;
        public ApplicationConfig config;
        public ApplicationData data;
        public WebBrowser browser;
        public UtilityADB.SavedGameData gameData;
    }
}
