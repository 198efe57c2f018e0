/*
 * Tests two pieces of scenery on their own: the frame animation of a pedestrian body, and the pool
 * that takes back a map object placed on a road tile. Steps builds a body with three frame
 * children and a shadow, steps the engine and records which frame is visible after each step.
 */
using System.Collections.Generic;
using System.Linq;
using LactaSystem.Pooling;
using UnityEngine;
using Xunit;

public class SceneryTests
{
    static List<int> Steps(bool pingPong, int steps)
    {
        GameObject human = new GameObject("body");
        for (int i = 0; i < 3; i++) new GameObject("frame" + i).transform.SetParent(human.transform);
        new GameObject("shadow").transform.SetParent(human.transform);
        Frame3DAnimation animation = human.AddComponent<Frame3DAnimation>();
        animation.PingPong = pingPong;
        // Although the interval is half a frame, the sequences below move one frame per
        // Engine.Frame.
        animation.Interval = Engine.FrameTime / 2;
        var shown = new List<int> { animation.CurrentFrame };
        for (int s = 0; s < steps; s++)
        {
            Engine.Frame();
            var visible = Enumerable.Range(0, 3).Where(i => human.transform.GetChild(i).gameObject.activeSelf).ToList();
            Assert.Single(visible);
            // The fourth child, the shadow, stays visible throughout.
            Assert.True(human.transform.GetChild(3).gameObject.activeSelf);
            shown.Add(visible[0]);
        }
        Assert.Equal(3, animation.NumFrames);
        animation.Pause();
        Engine.Run(1);
        // After Pause a further second leaves the frame unchanged.
        Assert.Equal(shown.Last(), animation.CurrentFrame);
        Object.Destroy(human);
        return shown;
    }

    [Fact]
    public void PedestrianFramesStepInLoopAndPingPongOrder()
    {
        Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, Steps(false, 5));
        // Ping-pong shows each end frame twice as it turns: 0,1,2,2,1,0,0,1.
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 0, 0, 1 }, Steps(true, 7));
    }

    [Fact]
    public void SceneryOnTheRoadGoesBackToThePool()
    {
        GameObject tilePrefab = Engine.Prefab(() => new GameObject("ground"));
        // The tile's road child is a tagged "ground" collider.
        Engine.Prefab(() => new GameObject("ground", typeof(BoxCollider)) { tag = "ground" }).transform.SetParent(tilePrefab.transform);
        GameObject mapPrefab = Engine.Prefab(() => new GameObject("map1", typeof(MapManager), typeof(BoxCollider), typeof(Rigidbody)) { tag = "map" });
        mapPrefab.GetComponent<BoxCollider>().isTrigger = true;
        mapPrefab.GetComponent<Rigidbody>().isKinematic = true;
        PoolingSystem pool = new GameObject("Pooling").AddComponent<PoolingSystem>();
        pool.prefabs = new[] { tilePrefab, mapPrefab };

        // One map sits clear at x 5, and the other is put on the tile at local x 0.5.
        GameObject tile = pool.InstantiateAPS("ground", new Vector3(0, 0, 0), Quaternion.identity);
        GameObject clear = pool.InstantiateAPS("map1", new Vector3(5, 0, 0), Quaternion.identity);
        GameObject onRoad = pool.InstantiateAPS("map1");
        onRoad.transform.parent = tile.transform;
        onRoad.transform.localPosition = new Vector3(0.5f, 0, 0);
        Engine.Frame();

        Assert.True(clear.activeSelf);
        Assert.False(onRoad.activeSelf);
        // The map on the road is deactivated and returned to the pool, and the next map1 request
        // reuses that same object.
        Assert.Equal(pool.transform, onRoad.transform.parent);
        Assert.Same(onRoad, pool.InstantiateAPS("map1"));
        Object.Destroy(pool.gameObject);
        Engine.Frame();
    }
}
