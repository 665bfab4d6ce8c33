/*
 * Exercises the Curvy clone-spot builder and several Curvy data helpers against expected numbers.
 * Generator builds a generator holding one BuildClone module and stores that module in the clone
 * field. The module is fed a straight 100-unit path along x and one bounds entry per given depth.
 * Group and Spots both act on the clone field, so Generator must run first in each test. Spots
 * refreshes the module and reads its first output, and X rounds each spot's x position so float
 * results compare exactly.
 */
using System;
using System.Linq;
using System.Reflection;
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.Curvy.Generator.Modules;
using FluffyUnderware.DevTools.Data;
using UnityEngine;
using Xunit;

public class CurvyTests : EngineTest
{
    /// <summary>
    /// Set by Generator and read by Group and Spots; it is null until Generator has run.
    /// </summary>
    BuildClone clone;

    GameObject Generator(params float[] depths)
    {
        GameObject gen = null;
        PlayerLoop.Build(() =>
        {
            gen = new GameObject("Gen", typeof(CurvyGenerator));
            clone = RaceLevel.Child(gen, "Clone", Vector3.zero, typeof(BuildClone)).GetComponent<BuildClone>();
        });
        // Standalone output slots supply the path and bounds directly, so the module needs no
        // upstream modules.
        CGModuleOutputSlot path = new CGModuleOutputSlot(), bounds = new CGModuleOutputSlot();
        path.SetData(new CGPath(new[] { Vector3.zero, Vector3.right * 100 }, new[] { Vector3.up, Vector3.up }));
        // Each depth becomes a 1x1 bound of that z size, and its place in the list is the bounds
        // index that a group item names through Index.
        bounds.SetData(depths.Select(d => new CGBounds(new Bounds(Vector3.zero, new Vector3(1, 1, d)))).ToArray());
        clone.InPath.LinkTo(path);
        clone.InBounds.LinkTo(bounds);
        return gen;
    }

    /// <summary>
    /// Adds a group with one item per given bounds index; a call with no arguments gives a group
    /// with no items.
    /// </summary>
    CGCloneGroup Group(params int[] items)
    {
        CGCloneGroup g = clone.AddGroup("G");
        foreach (int i in items)
            g.Items.Add(new CGCloneGroupItem { Index = i });
        return g;
    }

    CGSpot[] Spots()
    {
        // Refresh runs the module so OutSpots holds fresh data before it is read.
        clone.Refresh();
        return ((CGSpots)clone.OutSpots.Data[0]).Points;
    }

    /// <summary>
    /// Rounding to three decimals lets the exact array comparisons ignore float noise.
    /// </summary>
    static float[] X(CGSpot[] spots) => spots.Select(s => (float)Math.Round(s.Position.x, 3)).ToArray();

    [Fact]
    public void CloneSpotsRunFromLeadingGroupsThroughRepeatsToFittedEnd()
    {
        GameObject gen = Generator(4, 10, 6);
        // Reflection writes the private m_Range field, limiting placement to 0.1 through 0.9 of
        // the path, which is x 10 through 90.
        typeof(BuildClone).GetField("m_Range", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(clone, new FloatRegion { From = 0.1f, To = 0.9f });
        Group(0).SpaceBefore.From = 2;
        Group(1);
        Group(2);
        // With these settings group 0 leads, group 1 repeats and group 2 trails.
        clone.FirstRepeating = 1;
        clone.LastRepeating = 1;
        clone.FitEnd = true;
        CGDataReference spots = new CGDataReference(gen.GetComponent<CurvyGenerator>(), "Clone", "OutSpots");
        clone.Refresh();
        Assert.False(spots.HasValue);

        // The data reference is still empty after Refresh and only holds a value once a frame has
        // run.
        PlayerLoop.Frame();

        CGSpot[] p = spots.GetData<CGSpots>().Points;
        // Traced: group 0 (depth 4) starts after its 2-unit space at 12, so its centre is 14.
        // Group 1 (depth 10) repeats from 16 to 76, with centres 21 through 71. With FitEnd, the
        // depth-6 trailing spot sits flush with the range end at 84 to 90, so its centre is 87.
        Assert.Equal(new[] { 14f, 21, 31, 41, 51, 61, 71, 87 }, X(p));
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 2 }, p.Select(s => s.Index));
        // Every spot faces +x, the direction of the path.
        Assert.All(p, s => Near(Vector3.right, s.Rotation * Vector3.forward));
    }

    [Fact]
    public void KeepTogetherDropsAGroupThatDoesNotFit()
    {
        Generator(10, 10);
        CGCloneGroup g = Group(0, 1);
        g.LastRepeating = 1;
        // Without KeepTogether, nine depth-10 spots fill 0 to 90. With it, 8 remain, four whole
        // pairs, so the unpaired ninth spot is dropped.
        Assert.Equal(new[] { 5f, 15, 25, 35, 45, 55, 65, 75, 85 }, X(Spots()));
        g.KeepTogether = true;
        Assert.Equal(8, Spots().Length);
    }

    [Fact]
    public void GroupsPlaceTrailingItemsAndATrailingGroupLeftOutKeepsEarlierSpots()
    {
        Generator(10, 20, 10, 40);
        CGCloneGroup g = Group(0, 1, 2);
        g.FirstRepeating = 1;
        g.LastRepeating = 1;
        CGSpot[] p = Spots();
        // Items 0, 1 and 2 span 0–10, 10–30 and 30–40. The group then repeats from 40, and the
        // space left at 80–90 fits only item 0.
        Assert.Equal(new[] { 5f, 20, 35, 45, 60, 75, 85 }, X(p));
        Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0 }, p.Select(s => s.Index));
        Group(0);
        g = Group(3, 3);
        g.LastRepeating = 1;
        g.KeepTogether = true;
        clone.FirstRepeating = 1;
        clone.LastRepeating = 1;
        p = Spots();
        // The kept-together group of two depth-40 items needs 80 units, and the expected result
        // keeps only the first group's three spots.
        Assert.Equal(new[] { 5f, 20, 35 }, X(p));
        Assert.Equal(new[] { 0, 1, 2 }, p.Select(s => s.Index));
    }

    [Fact]
    public void TrailingAndEmptyGroupsFollowTheRepeatsAndNoRepeatDepthPlacesNothing()
    {
        Generator(30, 20, 25);
        Group(0);
        Group(1);
        Group(2);
        Group();
        clone.FirstRepeating = 1;
        clone.LastRepeating = 1;
        // Traced: the leading depth 30 takes 0–30, and depth-20 repeats take 30–50 and 50–70. The
        // depth-25 trailing group then takes 70–95, and the empty trailing group adds nothing.
        Assert.Equal(new[] { 15f, 40, 60, 82.5f }, X(Spots()));
        // Index 9 names no bounds entry, so the repeating group has no depth.
        clone.Groups[1].Items[0].Index = 9;
        // The call runs on a task with a five-second wait, so an endless placement loop fails the
        // test instead of hanging it.
        var t = System.Threading.Tasks.Task.Run(Spots);
        Assert.True(t.Wait(5000));
        Assert.Empty(t.Result);
    }

    [Fact]
    public void RandomOrdersDrawGroupsAndItemsByWeight()
    {
        Generator(10, 10, 10, 10);
        clone.RepeatingOrder = CGCloneRepeatingOrderEnum.Random;
        Group(0).Weight = 0;
        CGCloneGroup g = Group(1);
        g.Items.Add(new CGCloneGroupItem { Index = 2, Weight = 0 });
        g.Items.Add(new CGCloneGroupItem { Index = 3, Weight = 1 });
        g.RepeatingOrder = CGCloneRepeatingOrderEnum.Random;
        g.FirstRepeating = 1;
        g.LastRepeating = 9;
        clone.LastRepeating = 1;
        Group().RepeatingOrder = CGCloneRepeatingOrderEnum.Random;
        // LastRepeating is clamped to the group's last item index, 2.
        Assert.Equal(2, g.LastRepeating);
        // Group 0 has zero weight, so only g is drawn, and its zero-weight item 2 never appears,
        // giving nine depth-10 spots.
        Assert.Equal(new[] { 1, 3, 3, 1, 3, 3, 1, 3, 3 }, Spots().Select(s => s.Index));
    }

    [Fact]
    public void SpotMatrixAndTransformApplyPositionRotationScale()
    {
        CGSpot s = new CGSpot(0, new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), Vector3.one * 2);
        // Forward is scaled to (0,0,2), turned 90 degrees about y to (2,0,0), then moved by the
        // position to (3,2,3).
        Near(new Vector3(3, 2, 3), s.Matrix.MultiplyPoint(Vector3.forward));
        GameObject child = RaceLevel.Child(Make("P"), "C", Vector3.zero);
        child.transform.parent.position = Vector3.right * 10;
        s.ToTransform(child.transform);
        // The spot is applied as local values, so a parent at x 10 puts the child at world
        // (11,2,3).
        Near(new Vector3(11, 2, 3), child.transform.position);
        Near(new Vector3(13, 2, 3), child.transform.TransformPoint(Vector3.forward));
    }

    class FMap : CGData
    {
        /// <summary>
        /// Subclassing CGData gives the test access to the protected getGenericFIndex.
        /// </summary>
        public int At(float[] map, float f, out float frag) => getGenericFIndex(ref map, f, out frag);
    }

    [Fact]
    public void SubMeshesAppendAndCopyAndFIndexFindsTheSegment()
    {
        CGVSubMesh a = new CGVSubMesh(new[] { 0, 1, 2, 2, 3, 0 }, new Material());
        a.Add(new CGVSubMesh(new[] { 0, 1, 2 }), 4);
        // The added triangles are offset by 4, so 0,1,2 becomes 4,5,6.
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 4, 5, 6 }, a.Triangles);
        CGVSubMesh c = a.Clone<CGVSubMesh>();
        // The clone's triangle array is separate from the source, but both share one Material.
        c.Triangles[0] = 9;
        Assert.Equal(0, a.Triangles[0]);
        Assert.Same(a.Material, c.Material);

        float[] map = { 0, 0.25f, 1 };
        // Traced: 0.5 lies in the 0.25–1 segment at (0.5-0.25)/0.75 = 1/3. 0.1 lies in 0–0.25 at
        // 0.1/0.25 = 0.4. 1 ends segment 1 with a fragment of 1.
        foreach (var (f, index, frag) in new[] { (0.5f, 1, 1 / 3f), (1.25f, 1, 0f), (0.1f, 0, 0.4f), (1f, 1, 1f) })
        {
            Assert.Equal(index, new FMap().At(map, f, out float got));
            Assert.Equal(frag, got, 4);
        }

        SamplePointsMaterialGroup g = new SamplePointsMaterialGroup(0), h = new SamplePointsMaterialGroup(1);
        g.Patches.Add(new SamplePointsPatch(0, 3));
        g.Patches.Add(new SamplePointsPatch(4, 1));
        h.Patches.Add(new SamplePointsPatch(0, 2));
        // The patches' second values sum to 6 and the expected count is 12, two triangles per
        // unit.
        Assert.Equal(12, new SamplePointsMaterialGroupCollection(new[] { g, h }).TriangleCount);
    }

    [Fact]
    public void ResourcesKeepRenderersAndMaterialsInStep()
    {
        MeshFilter a = Make("A", typeof(MeshRenderer), typeof(MeshFilter)).GetComponent<MeshFilter>();
        MeshFilter b = Make("B", typeof(MeshFilter)).GetComponent<MeshFilter>();
        MeshFilter c = Make("C", typeof(MeshRenderer), typeof(MeshFilter)).GetComponent<MeshFilter>();
        CGMeshResourceCollection col = new CGMeshResourceCollection();
        col.Add(a);
        col.Add(b);
        col.Add(c);
        // B has no MeshRenderer, so its renderer slot is null.
        Assert.Null(col.Renderer(1));
        // Removing item 0 shifts C and its renderer down to index 1.
        col.RemoveAt(0);
        Assert.Same(c.GetComponent<MeshRenderer>(), col.Renderer(1));
        col[0] = a;
        Assert.Same(a.GetComponent<MeshRenderer>(), col.Renderer(0));
        Assert.Equal(new Component[] { a, c }, col.Items);
        col.Remove(c);
        // A second Remove of an item no longer present throws instead of being ignored.
        Assert.Throws<ArgumentOutOfRangeException>(() => col.Remove(c));
        Assert.Equal(1, col.Count);

        Mesh three = new Mesh { subMeshCount = 3 };
        Material m = new Material();
        CGMeshMaterial mm = new CGMeshMaterial(three);
        // The material array is sized to the mesh's three submeshes.
        Assert.Equal(3, mm.Material.Length);
        mm.Material[0] = m;
        mm.Mesh = new Mesh();
        // Assigning a new mesh resizes the array to one entry and keeps the first material.
        Assert.Equal(new[] { m }, mm.Material);
        Assert.Empty(new CGMeshMaterial(null).Material);
    }
}
