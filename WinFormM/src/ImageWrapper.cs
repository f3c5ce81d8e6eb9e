/*
 * Packages a control as drag data, registered under its own type for retrieval.
 */
using System.Windows.Forms;

namespace WinFormM {
  class ImageWrapper : DataObject {
    private Control control;

    public ImageWrapper(Control control) {
      this.control = control;
      this.SetData(this);
    }
    public Control Control {
      get { return control; }
    }
  }
}
