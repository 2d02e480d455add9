/*
 * Checks three Fishing3D pieces on the test engine. MCreatAtlas packs textures into an NGUI atlas,
 * MCaptureHelper saves screen captures as PNG files, and Bubble shows text, plays a voice and
 * follows a fish. Tex builds textures with a single opaque rectangle so the atlas's trimming can
 * be traced pixel by pixel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BraveRix.Fishing3D;
using BraveRix.Fishing3D.View;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class Fishing3DTests
    {
        /// <summary>
        /// Only pixels in the ow by oh rectangle at (ox, oy) get an opaque colour; the rest keep
        /// the all-zero default, fully transparent. Rows are indexed y * w + x, so y counts from
        /// the bottom row.
        /// </summary>
        static Texture2D Tex(string name, int w, int h, int ox, int oy, int ow, int oh)
        {
            Texture2D t = new Texture2D(w, h);
            t.name = name;
            Color32[] px = new Color32[w * h];
            for (int y = oy; y < oy + oh; y++)
                for (int x = ox; x < ox + ow; x++) px[y * w + x] = new Color32(10, 20, 30, 255);
            t.SetPixels32(px);
            return t;
        }

        [Fact]
        public void AtlasFromFourTextures()
        {
            TestWorld.Reset();
            // other is a plain Texture rather than a Texture2D, and clear has no opaque pixel;
            // neither shows up in the atlas. The sprites come out sorted by name, alpha before
            // zeta.
            Texture other = new Texture();
            other.name = "other";
            other.width = other.height = 4;
            List<Texture> textures = new List<Texture> {
                Tex("zeta", 6, 3, 0, 0, 6, 3), Tex("alpha", 10, 8, 2, 1, 5, 4),
                Tex("clear", 4, 4, 0, 0, 0, 0), other };
            UIAtlas atlas = MCreatAtlas.CreatAtlasFromTex(textures);

            List<UISpriteData> list = atlas.spriteList;
            Assert.Equal(new[] { "alpha", "zeta" }, list.ConvertAll(s => s.name).ToArray());
            Texture2D packed = (Texture2D)atlas.spriteMaterial.mainTexture;
            // Alpha is trimmed to its 5 by 4 opaque block, and the padding is what was cut: 2
            // left, 1 bottom, 10 - 2 - 5 = 3 right, 8 - 1 - 4 = 3 top. Zeta is opaque to its
            // edges, so it keeps 6 by 3 with no padding.
            Assert.Equal(new[] { 5, 4, 2, 1, 3, 3 }, new[] { list[0].width, list[0].height, list[0].paddingLeft, list[0].paddingBottom, list[0].paddingRight, list[0].paddingTop });
            Assert.Equal(new[] { 6, 3, 0, 0, 0, 0 }, new[] { list[1].width, list[1].height, list[1].paddingLeft, list[1].paddingBottom, list[1].paddingRight, list[1].paddingTop });
            Rect a = new Rect(list[0].x, list[0].y, list[0].width, list[0].height), z = new Rect(list[1].x, list[1].y, list[1].width, list[1].height);
            foreach (Rect r in new[] { a, z }) Assert.True(r.x >= 0 && r.y >= 0 && r.xMax <= packed.width && r.yMax <= packed.height);
            Assert.False(a.Overlaps(z));
            // NGUI's sprite y counts from the top; the texture's from the bottom.
            Assert.Equal(new Color32(10, 20, 30, 255), packed.GetPixels32()[(packed.height - 1 - list[0].y) * packed.width + list[0].x]);
            // Prints the layout for the test output; nothing depends on it.
            Console.WriteLine("atlas " + packed.width + "x" + packed.height + ": alpha " + a + ", zeta " + z);

            // ReplaceSprites keeps an existing sprite of the same name (updated) and drops one not in the build.
            UISpriteData old = new UISpriteData { name = "alpha", width = 99 };
            atlas.spriteList = new List<UISpriteData> { new UISpriteData { name = "stale" }, old };
            MCreatAtlas.SpriteEntry se = new MCreatAtlas.SpriteEntry { name = "alpha", width = 5 };
            // ReplaceSprites is private, so it is reached by reflection; a rename makes GetMethod
            // return null and this call throw.
            typeof(MCreatAtlas).GetMethod("ReplaceSprites", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { atlas, new List<MCreatAtlas.SpriteEntry> { se } });
            Assert.Same(old, Assert.Single(atlas.spriteList));
            Assert.Equal(5, old.width);
        }

        [Fact]
        public void ScreenCaptureWritesAPng()
        {
            TestWorld.Reset();
            string name = null, second = null;
            // The capture methods are coroutines that need a component to run on, and half a
            // second of frames lets both finish.
            CoroutineHolder holder = new GameObject("Capture").AddComponent<CoroutineHolder>();
            holder.StartCoroutine(MCaptureHelper.GetScreenCapture((n, err) => name = n));
            // A second capture in the same second gets its own file.
            holder.StartCoroutine(MCaptureHelper.GetScreenCapture((n, err) => second = n));
            FrameRunner.Run(0.5f);
            // A name is image, eight digits, an optional underscore and number, then .png.
            Assert.Matches(@"^image\d{8}(_\d+)?\.png$", name);
            Assert.NotEqual(name, second);
            string path = Path.Combine(MCaptureHelper.PICTUREPATH, name);
            byte[] png = File.ReadAllBytes(path);
            // Both files are deleted before the content checks, so a failing assertion leaves
            // nothing in the picture folder.
            File.Delete(path);
            File.Delete(Path.Combine(MCaptureHelper.PICTUREPATH, second));
            // The first four bytes must open the PNG signature, and the decoded image must match
            // the screen size.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
            Texture2D back = new Texture2D(1, 1);
            Assert.True(back.LoadImage(png) && back.width == Screen.width && back.height == Screen.height);
            Console.WriteLine("capture " + path + " " + png.Length + " bytes");
        }

        [Fact]
        public void BubbleShowsTextPlaysVoiceAndFollowsTheFish()
        {
            TestWorld.Reset();
            // The bubble comes from a pool built on the Fishing3D/Bubble prefab, and Init puts the
            // fish's text on its BubbleLabel child.
            ObjectPoolEx pool = new ObjectPoolEx(Resources.Load("Fishing3D/Bubble") as GameObject);
            Bubble bubble = pool.Get<Bubble>();
            FishInfo info = new FishInfo { BubbleText = "Hi!", BubbleSound = "greeting" };
            bubble.Init(Vector3.zero, info);
            Assert.Equal("Hi!", bubble.PoolObject.transform.Find("BubbleLabel").GetComponent<UILabel>().text);

            // The voice plays through the Fishing3D audio manager as its only child source, with a
            // clip named by BubbleSound.
            bubble.PlayVoice(info);
            Transform manager = LuaFramework.LuaHelper.GetAudioManager("Fishing3D").transform;
            Assert.True(TestWorld.RunUntil(() => manager.childCount == 1 && manager.GetChild(0).GetComponent<AudioSource>().isPlaying, 5f));
            Assert.Equal("greeting", manager.GetChild(0).GetComponent<AudioSource>().clip.name);

            Fish fish = new Fish { ScreenPos = new Vector3(100, 200, 0) };
            // Update places the bubble at the UI camera's world point for the fish's screen
            // position.
            bubble.Update(fish, 0.02f);
            Assert.Equal(UICamera.mainCamera.ScreenToWorldPoint(fish.ScreenPos), bubble.PoolObject.transform.position);
            Console.WriteLine("bubble at " + bubble.PoolObject.transform.position + ", voice " + manager.GetChild(0).name);
        }
    }
}
