/*
 * Holds one inventory slot's texture, item id and stack count; the parameterless constructor sets
 * id and count to zero.
 */
using Microsoft.Xna.Framework.Graphics;

public class InventorySlot
{
    public Texture2D Texture;
    public int Id;
    public int Count;
    public InventorySlot()
    {
        this.Id = 0;
        this.Count = 0;
    }
    public InventorySlot(int id, int count)
    {
        this.Id = id;
        this.Count = count;
    }
}
