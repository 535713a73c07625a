/*
 * Appends to the list each given block that is not null and has the reference type, in argument
 * order, and skips the rest.
 */
using System.Collections.Generic;

namespace BlockListExtensions
{
    public static class BlockExtensions
    {
        public static void AddLinks(this List<Block> links, ObjectTypes referenceType, params Block[] blocks)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i] != null && blocks[i].Type == referenceType)
                {
                    links.Add(blocks[i]);
                }
            }
        }
    }
}
