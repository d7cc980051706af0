// Stand-in for MonoGame's Texture2D: the served MonoGame.Framework.DesktopGL has no net48 assembly, and InventorySlot only holds one.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D
    {
    }
}
