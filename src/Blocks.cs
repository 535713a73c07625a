/*
 * Stores a 3D grid of blocks in one flat array at index x + xSize*y + xSize*ySize*z; for example,
 * with sizes 10x5x10, cell (3,1,2) is at 3 + 10 + 100 = 113. Only the flat index is range-checked,
 * so every coordinate must stay within its own size: with xSize 10, (10,0,0) gives the same index
 * as (0,1,0).
 */
using UnityEngine;

public class Blocks
{
    int xSize;
    int ySize;
    int zSize;
    Block[] blocks;

    public Blocks(int x, int y, int z)
    {
        xSize = x;
        ySize = y;
        zSize = z;
        blocks = new Block[x * y * z];
    }

    public Block this[int x, int y, int z]
    {
        get
        {
            // The getter never throws for a bad index: past the end it logs a warning and returns
            // the last cell, and below zero it returns the first cell.
            int index = (xSize * ySize) * z + xSize * y + x;
            if (index > blocks.Length - 1)
            {
                Debug.LogWarningFormat("Out of Blocks Bounds: {0}. Last Index is {1}", index, blocks.Length - 1);
                return blocks[blocks.Length - 1];
            }

            if (index < 0)
            {
                Debug.LogWarningFormat("Index is less than zero. {0}.", index);
                return blocks[0];
            }
            return blocks[index];
        }
        set
        {
            // The setter does no range check, so an index outside the array throws.
            int index = (xSize * ySize) * z + xSize * y + x;

            blocks[index] = value;
        }
    }

    public Block GetByPos(Vector3 pos)
    {
        // The casts truncate toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
        int x = (int)pos.x;
        int y = (int)pos.y;
        int z = (int)pos.z;
        return this[x, y, z];
    }


    public Block GetByPos(IntVector3 pos)
    {
        return this[pos.X, pos.Y, pos.Z];
    }

    public Block GetByPos(IntVector2 pos)
    {
        return this[pos.x, 1, pos.y]; //Road has height 1
    }
}
