// Stand-in for the B83.MeshBakerDemos namespace (an outside skin-painting demo library), which is not on
// this machine. UISkinManagerInStore imports it but uses none of its types; this empty marker only makes
// the namespace exist so that the import resolves.
namespace B83.MeshBakerDemos
{
	internal static class NamespaceMarker { }
}
