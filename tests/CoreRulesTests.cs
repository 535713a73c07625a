/*
 * Checks core game rules apart from any run: the save cipher, two event hubs, the route graph and
 * the mesh batcher. The cipher test switches passthrough before each round trip, so the stored
 * text differs from the plain text only when encryption is on. Both event tests subscribe,
 * unsubscribe and publish from inside a callback and record which callbacks ran on each publish.
 */
using System.Linq;
using Xunit;

public class CoreRulesTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SaveCipherGivesBackWhatWentIn(bool isCryptographyEnabled)
    {
        // Settings.initialize switches the cipher this way from IsCryptographyEnabled.
        CryptographyService.SetPassthrough(!isCryptographyEnabled);

        const string plain = "{\"Amount\":1234,\"City\":\"Первый\"}";
        var stored = CryptographyService.Encrypt(plain);

        Assert.Equal(isCryptographyEnabled, stored != plain);
        Assert.Equal(plain, CryptographyService.Decrypt(stored));
    }

    [Fact]
    public void EventChangesMadeDuringPublishWaitForTheNextPublish()
    {
        var hub = new Events.Event();
        int first = 0, late = 0;
        System.Action lateCallback = () => late++;
        System.Action firstCallback = null;
        firstCallback = () =>
        {
            first++;
            hub.Subscribe(lateCallback);
            hub.Unsubscribe(firstCallback);
            // This nested publish runs inside the outer one; the asserts show it calls neither
            // callback.
            hub.Publish();
        };
        hub.Subscribe(firstCallback);

        hub.Publish();
        Assert.Equal((1, 0), (first, late));
        hub.Publish();
        // By the second publish, the subscription and unsubscription made during the first have
        // taken effect: late runs and first does not.
        Assert.Equal((1, 1), (first, late));
    }

    [Fact]
    public void EventArgChangesMadeDuringPublishWaitForTheNextPublish()
    {
        var hub = new EventArg();
        var seen = new System.Collections.Generic.List<object>();
        System.Action<object[]> late = p => seen.Add("late" + p[0]);
        System.Action<object[]> first = null;
        first = p =>
        {
            seen.Add("first" + p[0]);
            hub.Subscribe(late);
            hub.Unsubscribe(first);
            hub.Publish(2);
        };
        hub.Subscribe(first);

        hub.Publish(1);
        hub.Publish(3);
        // Publish(2), made inside first, adds nothing, so only 1 and 3 reach the list.
        Assert.Equal(new object[] { "first1", "late3" }, seen);
    }

    // The route graph (TransferModel's links, node 9 linked to none): each call's shortest route, none where no link leads;
    // a node whose first link leads on and whose second is the one arrived by; three long branches grown at once.
    [Fact]
    public void GraphFindsTheShortestRouteOnEachCallAndNoneWhereNoLinkLeads()
    {
        static int[] Route(WeightedGraph.Path p) => p.Nodes.Select(n => n.Index).ToArray();
        var transfer = new Graph(10, new object[,] { { 0, 1, 25f }, { 1, 2, 27f }, { 2, 3, 25f }, { 3, 4, 26f }, { 4, 5, 27f }, { 2, 5, 28f }, { 5, 6, 30f }, { 6, 7, 12f }, { 7, 8, 11f }, { 6, 8, 12f } });
        var toSeven = transfer.GetShortestPath(0, 7);
        // 25+27+28+30+12 = 122 via the 2-5 link, against 25+27+25+26+27 to reach 5 through 3 and
        // 4.
        Assert.Equal(new[] { 0, 1, 2, 5, 6, 7 }, Route(toSeven));
        Assert.Equal(122f, toSeven.Weight);
        // From 6, the direct 12 beats 6-7-8 at 23, so node 8 is reached at 122.
        Assert.Equal(new[] { 0, 1, 2, 5, 6, 8 }, Route(transfer.GetShortestPath(0, 8)));
        Assert.Null(transfer.GetShortestPath(0, 9));

        var chain = new Graph(4, new object[,] { { 1, 2, 1f }, { 0, 1, 1f }, { 2, 3, 1f } });
        // Node 1's first link leads on to 2 and its second is the 0-1 link it was reached by.
        Assert.Equal(new[] { 0, 1, 2 }, Route(chain.GetShortestPath(0, 2)));
        Assert.Equal(new[] { 0, 1, 2, 3 }, Route(chain.GetShortestPath(0, 3)));

        // Node 0 starts three branches of six links: 0-1-..-6, 0-7-..-12, 0-13-..-18.
        var links = new object[18, 3];
        for (int i = 0; i < 18; i++)
        {
            // Links 0, 6 and 12 start from node 0, so each branch's first link leaves the shared
            // start.
            links[i, 0] = i % 6 == 0 ? 0 : i;
            links[i, 1] = i + 1;
            links[i, 2] = 1f;
        }
        Assert.Equal(new[] { 0, 13, 14, 15, 16, 17, 18 }, Route(new Graph(19, links).GetShortestPath(0, 18)));
    }

    // A building's block meshes are batched in packs of at most 65535 vertices; a mesh that overflows a pack starts the next,
    // the last one too.
    [Fact]
    public void MeshBatchPacksEveryChildWithinTheVertexLimit()
    {
        var blocks = new UnityEngine.GameObject("Blocks");
        foreach (var count in new[] { 40000, 30000, 20000, 50000 })
        {
            var child = new UnityEngine.GameObject("Block", typeof(UnityEngine.MeshFilter), typeof(UnityEngine.MeshRenderer));
            child.transform.SetParent(blocks.transform);
            child.GetComponent<UnityEngine.MeshFilter>().sharedMesh = new UnityEngine.Mesh { vertices = new UnityEngine.Vector3[count] };
        }
        var packs = MeshTools.Batch(blocks, new UnityEngine.GameObject("Batched"));
        // 40000+30000 passes 65535, so 30000 starts a pack; 30000+20000 makes 50000; adding 50000
        // overflows, so the last mesh gets its own pack.
        Assert.Equal(new[] { 40000, 50000, 50000 }, packs.Select(p => p.GetComponent<UnityEngine.MeshFilter>().sharedMesh.vertexCount));
    }
}
