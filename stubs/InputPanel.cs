// Stand-in for the handheld's soft keyboard (Microsoft.WindowsCE.Forms.InputPanel from the
// .NET Compact Framework), which can't be had here. A desktop has a real keyboard, so it only
// keeps the state the forms set; as a component it goes into the form's container.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : System.ComponentModel.Component
    {
        public InputPanel(System.ComponentModel.IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled { get; set; }
    }
}
