// Stand-in for the handheld's soft keyboard (Microsoft.WindowsCE.Forms.InputPanel from the
// .NET Compact Framework), which can't be had here. A desktop has a real keyboard, so it only
// keeps the state the forms set.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        public bool Enabled { get; set; }
    }
}
