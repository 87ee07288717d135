/*
 * Exercises the level's tools outside of play: mesh and material generation for the landscape, the
 * nine-slice GUI panel, context-menu items run through Commands.Menu, level unlocking in
 * PlayerPrefs and the weighted random picker. The landscape and panel tests clear the engine and
 * build bare objects. The menu test starts the full level, because its items act on level objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The landscape, the nine-slice panel, the editor's menu items and the small helpers.
/// </summary>
public class ToolTests
{
    /// <summary>
    /// Builds a bare x by y landscape with three textures, four shaders and one brush value per
    /// grid corner, (x + 1) * (y + 1) values in all.
    /// </summary>
    static HommLandscape Landscape(int x, int y)
    {
        EngineHost.Clear();
        HommLandscape land = new GameObject("Landscape").AddComponent<HommLandscape>();
        land._SizeX = x;
        land._SizeY = y;
        land._TileSize = 1f;
        land.Textures = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
        land.shaders = new[] { Shader.Find("1"), Shader.Find("2"), Shader.Find("3"), Shader.Find("4") };
        land._brush_points = new int[(x + 1) * (y + 1)];
        return land;
    }

    [Fact]
    public void GenerateMakesOneMaterialPerBlendMaskWithItsTrianglesAndColours()
    {
        HommLandscape land = Landscape(2, 1);
        // These are the corners of a 2 by 1 grid, in rows of 3. The left tile's corners 0, 1, 3, 4
        // all hold texture 0, while the right tile's corners 1, 2, 4, 5 mix textures 0 and 1.
        land._brush_points = new[] { 0, 0, 1, 0, 0, 1 };
        land.Generate();

        Material[] materials = land.renderer.sharedMaterials;
        // There is one material per distinct mask: the single-texture tile gets shader 1 and the
        // two-texture tile gets shader 2.
        Assert.Equal(2, materials.Length);
        Assert.Equal("1", materials[0].shader.name);
        Assert.Same(land.Textures[0], materials[0].GetTexture("_MainTex"));
        Assert.Equal("2", materials[1].shader.name);
        // The mask's order follows a hash table, so only which textures it holds is fixed.
        Texture2D[] blended = { materials[1].GetTexture("_MainTex"), materials[1].GetTexture("_MainTex2") };
        Assert.Contains(land.Textures[0], blended);
        Assert.Contains(land.Textures[1], blended);

        Mesh mesh = land.GetComponent<MeshFilter>().mesh;
        // Each tile has four vertices of its own, and its triangles sit in the submesh of its
        // material.
        Assert.Equal(8, mesh.vertexCount);
        Assert.Equal(new[] { 3, 1, 0, 2, 1, 3 }, mesh.GetTriangles(0));
        Assert.Equal(new[] { 7, 5, 4, 6, 5, 7 }, mesh.GetTriangles(1));
        Color[] c = mesh.colors;
        // The colours weight the blend at each corner, so the right tile's vertices pair up by
        // equal colour, and the single-texture tile's vertices carry the full first channel.
        Assert.Equal(c[4], c[7]);
        Assert.Equal(c[5], c[6]);
        Assert.NotEqual(c[4], c[5]);
        Assert.Equal(new Color(1, 0, 0, 0), c[0]);
    }

    [Fact]
    public void RandomFillPaintsNoiseAndPickMeshResizesAWrongBrushArray()
    {
        HommLandscape land = Landscape(8, 8);
        // With these paints at least one corner must get texture 1, while the last row of corners,
        // indices 72 to 80, stays 0.
        land.RandomPaints = new[] { 0f, 5f };
        land.RandomFill(1);

        Assert.Contains(1, land._brush_points);
        Assert.All(Enumerable.Range(0, 9).Select(i => land._brush_points[8 * 9 + i]), p => Assert.Equal(0, p));
        // More than one material shows that the fill also rebuilt the mesh.
        Assert.True(land.renderer.sharedMaterials.Length > 1);

        // A 3-entry brush array does not fit the 9 by 9 corners, so GeneratePickMesh resizes it to
        // 81. It makes one vertex per corner and two triangles per tile, 6 × 64 indices, and the
        // first quad joins corners 0, 1, 9 and 10 of a 9-wide row.
        land._brush_points = new int[3];
        Mesh picker = land.GeneratePickMesh();
        Assert.Equal(81, land._brush_points.Length);
        Assert.Equal(81, picker.vertexCount);
        Assert.Equal(6 * 64, picker.GetTriangles(0).Length);
        Assert.Equal(new[] { 9, 1, 0, 9, 10, 1 }, picker.GetTriangles(0).Take(6));
    }

    [Fact]
    public void BorderedGUIBuildsANineSliceMeshByAnchorWithItsUVs()
    {
        EngineHost.Clear();
        BorderedGUI gui = new GameObject("Panel").AddComponent<BorderedGUI>();
        // A 100 by 40 panel with a 10 by 5 border gives a 4 by 4 vertex grid, 9 quads and 54
        // indices.
        gui.Wymiary = new Vector2(100, 40);
        gui.BorderWidth = new Vector2(10, 5);
        gui.UvStart = new Vector2(0, 0.25f);
        gui.UvWidth = new Vector2(0.5f, 0.5f);
        gui.BorderWidthUV = new Vector2(0.1f, 0.1f);
        gui.Zaczepienie = BorderedGUI.eZaczepienie.Center;
        gui.Build();

        Mesh mesh = gui.GetComponent<MeshFilter>().mesh;
        Assert.Equal(54, mesh.GetTriangles(0).Length);
        Assert.Equal(new[] { 0, 5, 1, 0, 4, 5 }, mesh.GetTriangles(0).Take(6));
        // Centred, the corners lie at ±50, ±20, and vertex 5 is one border in, at (−50 + 10, −20 +
        // 5). The UVs start at the top of the 0.25–0.75 band, so uv[0] has v = 0.75, and uv[5] is
        // 0.1 further in on both axes.
        Assert.Equal(new Vector3(-50, -20, 0), mesh.vertices[0]);
        Assert.Equal(new Vector3(-40, -15, 0), mesh.vertices[5]);
        Assert.Equal(new Vector3(50, 20, 0), mesh.vertices[15]);
        Assert.Equal(new Vector2(0, 0.75f), mesh.uv[0]);
        Assert.Equal(new Vector2(0.1f, 0.65f), mesh.uv[5]);
        Assert.Equal(new Vector2(0.5f, 0.25f), mesh.uv[15]);

        // With this anchor, vertex 0 moves to (−100, −40), the panel's full size away from its
        // anchor point.
        gui.Zaczepienie = BorderedGUI.eZaczepienie.PrawyDolny;
        gui.UpdateSize();
        // y grows downward, so a bottom anchor lifts the panel above its point.
        Assert.Equal(new Vector3(-100, -40, 0), mesh.vertices[0]);
    }

    [Fact]
    public void EditorMenuItemsUpdateRaceDeleteSaveAndPrintMaterials()
    {
        Play.Start();
        Base tower = Play.Base("Tower");
        tower._Race = eRace.Blue;
        // Menu runs the context-menu item with that label on the named object; after the tower's
        // race is changed, the item reapplies the banner colour and the building material.
        Commands.Menu("Tower", "Update Race");
        Assert.Equal(Commons._Singleton._BannerColors[(int)eRace.Blue], tower._Shield.GetComponent<SpriteRenderer>().color);
        Assert.Same(Commons._Singleton._TowerMaterials[(int)eRace.Blue], tower._BuildingModel.renderer.sharedMaterial);

        PlayerPrefs.SetInt("Level1", 3);
        Commands.Menu("#Commons", "Delete Save");
        Assert.Equal(0, PlayerPrefs.GetInt("Level1"));

        // Debug.Log writes to the console in this engine, so swapping Console.Out captures the
        // material list that the sad item prints.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Commands.Menu("Landscape", "sad");
        Console.SetOut(console);
        Assert.Equal("0" + Environment.NewLine + "1" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void LevelCompletedStoresWonAndUnlocksTheNextLevelOnce()
    {
        PlayerPrefs.DeleteAll();
        // Completing level 1 marks it as won and sets level 2 to unlocking.
        LevelUnlockChain.LevelCompleted(1);
        Assert.Equal((int)eLevelStatus.won, PlayerPrefs.GetInt("Level1"));
        Assert.Equal((int)eLevelStatus.unlocking, PlayerPrefs.GetInt("Level2"));

        // Completing level 1 again after level 2 is won leaves level 2 won rather than putting it
        // back to unlocking.
        LevelUnlockChain.LevelCompleted(2);
        LevelUnlockChain.LevelCompleted(1);
        Assert.Equal((int)eLevelStatus.won, PlayerPrefs.GetInt("Level2"));
    }

    [Fact]
    public void WeightedRandomDrawsOnlyWeightedEntries()
    {
        WeightedRandom w = new WeightedRandom();
        // With no entries, GetRandom gives string.Empty.
        Assert.Equal(string.Empty, w.GetRandom());
        w.AddValue("a", 1f);
        w.AddValue("never", 0f);
        w.AddValue("b", 3f);
        // b holds 3 of the total weight of 4, so about 150 of 200 draws; the range of 120 to 180
        // leaves room for chance, and the entry with weight 0 must never come up.
        string[] draws = Enumerable.Range(0, 200).Select(i => w.GetRandom()).ToArray();

        Assert.DoesNotContain("never", draws);
        Assert.InRange(draws.Count(d => d == "b"), 120, 180);
        w.Clear();
        Assert.Equal(string.Empty, w.GetRandom());
    }
}
