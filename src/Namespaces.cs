// The game's own namespaces. The scripts import com.pelvenex and com.pelvenex.bubblepop, but
// none of the scripts here declare anything in them; C# only accepts a using of a namespace that
// holds a type, so this placeholder keeps both imports valid.
namespace com.pelvenex.bubblepop
{
    internal class NamespacePlaceholder
    {
    }
}
