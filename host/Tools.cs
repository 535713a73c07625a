// The Ingame scene's debug and editor tools: a test graph (TransferModel), a box that logs the mouse (MouseEventHandler,
// off the grid at cell -3,-3), the save test on keys S/L/C (_DataTesting), and the inspector tools that `menu` drives.
using UnityEngine;

static class Tools
{
    public static void Build()
    {
        SceneBuilder.Root("TransferModel", typeof(TransferModel));
        SceneBuilder.Root("MouseEventHandler", typeof(BoxCollider), typeof(MouseEventHandler)).transform.position = new Vector3(-3, 0.5f, -3);
        SceneBuilder.Root("_DataTesting", typeof(_DataTesting));
        SceneBuilder.Root("CryptoTool", typeof(CryptoTool));
        SceneBuilder.Root("DebugRelationIDAssigner", typeof(DebugRelationIDAssigner));

        // The flood fill's probe, a prefab the saver's inspector holds; its collider turns on once its cell is taken.
        var probe = new GameObject("DebugBlock");
        Resources.Register("Editor/DebugBlock", probe);
        var box = probe.AddComponent<BoxCollider>();
        box.enabled = false;
        SceneBuilder.Set(probe.AddComponent<DebugBlock>(), "_collider", box);
        var saver = SceneBuilder.Root("AreaRegionSaver", typeof(AreaRegionSaver)).GetComponent<AreaRegionSaver>();
        (saver.IsEnabled, saver.maxIterationsCount, saver.DebugBlock) = (true, 1000, probe);
        saver.Container = SceneBuilder.Go("Container", saver.gameObject);
    }
}
