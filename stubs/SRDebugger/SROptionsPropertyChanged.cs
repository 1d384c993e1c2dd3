// Stand-in for the debug panel's option types (namespace Types): not the package. The change event
// that src/SROptions.cs raises with the name of the option that changed.
namespace Types
{
    public delegate void SROptionsPropertyChanged(object _Sender, string _PropertyName);
}
