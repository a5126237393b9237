using System.Windows.Forms;

namespace SdlBase {
    // the plain base form of Lordalia's screens
    public class FormTemplate : Form {
    }
}
