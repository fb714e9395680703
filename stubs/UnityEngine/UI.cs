// Stand-in for Unity's UI namespace (UnityEngine.UI), which MovieAdManager imports; no type of it is used.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }
}
