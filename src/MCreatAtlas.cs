/*
 * Builds an NGUI UIAtlas at runtime from a list of textures. CreateSprites trims each texture to
 * its non-transparent pixels. UpdateTexture then packs the results into one new RGBA32 texture and
 * sets it on the atlas material. ReplaceSprites writes each sprite's packed rectangle and padding
 * into the atlas sprite list. The steps must run in this order, because packing overwrites the
 * sprite positions that CreateSprites left at the full texture size.
 */
using UnityEngine;
using System.Collections.Generic;

public class MCreatAtlas
{
    #region 私有类
    /// <summary>
    /// temporaryTexture marks a trimmed copy made by CreateSprites. PackTextures destroys those
    /// copies but leaves the untrimmed entries alone, since they point at the caller's own texture.
    /// </summary>
    public class SpriteEntry : UISpriteData
    {
        public Texture2D tex;
        public bool temporaryTexture;
    }
    #endregion

    public MCreatAtlas()
    {

    }

    public static UIAtlas CreatAtlasFromTex(List<Texture> textures)
    {
        GameObject UIAtlasObject = new GameObject("UIAtlas");  //创建 图集物体
        // The atlas GameObject is hidden from the hierarchy and is not destroyed here, so it lives
        // until whoever holds the returned atlas removes it.
        UIAtlasObject.hideFlags = HideFlags.HideInHierarchy;
        UIAtlas atlas = UIAtlasObject.AddComponent<UIAtlas>();  //添加图集组件
        Material Atlas_Material = new Material(Shader.Find("Unlit/Transparent Colored"));   //添加透明Material组件
        atlas.spriteMaterial = Atlas_Material;   //给图集添加材质球

        List<SpriteEntry> sprites = CreateSprites(textures);//创建精灵
        atlas.spriteMaterial.mainTexture = UpdateTexture(atlas, sprites);  //更新材质
        ReplaceSprites(atlas, sprites);  //创建图集

        return atlas;
    }

    static List<SpriteEntry> CreateSprites(List<Texture> textures)
    {
        List<SpriteEntry> list = new List<SpriteEntry>();

        foreach (Texture tex in textures)
        {
            Texture2D oldTexture = tex as Texture2D;
            if (oldTexture == null) continue;
            // GetPixels32 needs a texture that is readable from script. The array is row-major, so
            // the pixel at (x, y) sits at index y * width + x.
            Color32[] pixels = oldTexture.GetPixels32();

            int xmin = tex.width;
            int xmax = 0;
            int ymin = tex.height;
            int ymax = 0;
            int oldWidth = tex.width;
            int oldHeight = tex.height;

            // 计算出图片的大小
            for (int y = 0; y < oldHeight; ++y)
            {
                for (int x = 0; x < oldWidth; ++x)
                {
                    Color32 c = pixels[y * oldWidth + x];

                    if (c.a != 0)
                    {
                        if (y < ymin) ymin = y;
                        if (y > ymax) ymax = y;
                        if (x < xmin) xmin = x;
                        if (x > xmax) xmax = x;
                    }
                }
            }
            // A fully transparent texture leaves xmin at the width and xmax at 0. newWidth is then
            // 1 - width, which is at most 0 for any non-empty texture, so that texture gets no
            // sprite.
            int newWidth = xmax - xmin + 1;
            int newHeight = ymax - ymin + 1;

            if (newWidth > 0 && newHeight > 0)
            {
                SpriteEntry sprite = new SpriteEntry();
                sprite.x = 0;
                sprite.y = 0;
                sprite.width = tex.width;
                sprite.height = tex.height;

                if (newWidth == oldWidth && newHeight == oldHeight)
                {
                    // 如果图片大小没变，直接就赋值了
                    sprite.tex = oldTexture;
                    sprite.name = oldTexture.name;
                    sprite.temporaryTexture = false;
                }
                else
                {
                    // 新建zi贴图，找到开始位置，让oldTexture=newTexture
                    Color32[] newPixels = new Color32[newWidth * newHeight];

                    for (int y = 0; y < newHeight; ++y)
                    {
                        for (int x = 0; x < newWidth; ++x)
                        {
                            int newIndex = y * newWidth + x;
                            int oldIndex = (ymin + y) * oldWidth + (xmin + x);
                            newPixels[newIndex] = pixels[oldIndex];
                        }
                    }

                    sprite.temporaryTexture = true;
                    sprite.name = oldTexture.name;
                    sprite.tex = new Texture2D(newWidth, newHeight);
                    sprite.tex.name = oldTexture.name;
                    sprite.tex.SetPixels32(newPixels);
                    sprite.tex.Apply();
                    // The padding records the trimmed margins. For a 100x100 texture whose opaque
                    // pixels span x 10..89 and y 20..79, newWidth is 80 and newHeight is 60, so
                    // the arguments are 10, 20, 100 - 80 - 10 = 10 and 100 - 60 - 20 = 20.
                    sprite.SetPadding(xmin, ymin, oldWidth - newWidth - xmin, oldHeight - newHeight - ymin);
                }
                list.Add(sprite);
            }
        }
        return list;
    }
    /// <summary>
    /// 更新材质
    /// </summary>
    /// <param name="sprites"></param>
    static Texture2D UpdateTexture(UIAtlas atlas, List<SpriteEntry> sprites)
    {
        // The texture starts at 1x1. Texture2D.PackTextures resizes it to fit the sprites with 1
        // pixel of padding, up to 4096 on a side, and scales the content down if it would not fit.
        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        PackTextures(tex, sprites); //PackTextures 打包贴图，将所有的贴图应用矩形打包方法填充在一张Atlas上
        atlas.spriteMaterial.mainTexture = tex;
        return tex;
    }

    /// <summary>
    /// Pack The Textures
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="sprites"></param>
    static void PackTextures(Texture2D tex, List<SpriteEntry> sprites)
    {
        Texture2D[] textures = new Texture2D[sprites.Count];

        for (int i = 0; i < sprites.Count; ++i)
        {
            textures[i] = sprites[i].tex;
        }

        // The rects come back in the order of the textures array, which follows sprites, so
        // rects[i] belongs to sprites[i]. They are fractions of the atlas size and are turned into
        // whole pixels below.
        Rect[] rects = tex.PackTextures(textures, 1, 4096);

        for (int i = 0; i < sprites.Count; ++i)
        {
            Rect rect = NGUIMath.ConvertToPixels(rects[i], tex.width, tex.height, true);

            SpriteEntry sprite = sprites[i];
            sprite.x = Mathf.RoundToInt(rect.x);
            sprite.y = Mathf.RoundToInt(rect.y);
            sprite.width = Mathf.RoundToInt(rect.width);
            sprite.height = Mathf.RoundToInt(rect.height);
            // The trimmed copies are packed now, so they are released.
            if (sprite.temporaryTexture) Object.Destroy(sprite.tex);
        }
    }

    /// <summary>
    /// 替换图集的精灵
    /// </summary>
    /// <param name="atlas"></param>
    /// <param name="sprites"></param>
    static void ReplaceSprites(UIAtlas atlas, List<SpriteEntry> sprites)
    {
        List<UISpriteData> spriteList = atlas.spriteList;
        List<UISpriteData> added = new List<UISpriteData>();

        for (int i = 0; i < sprites.Count; ++i)
        {
            SpriteEntry se = sprites[i];
            UISpriteData sprite = AddSprite(spriteList, se);
            added.Add(sprite);
        }

        // Walks backwards so that RemoveAt does not shift entries not yet visited. Any sprite
        // already in the list that this batch did not add or update is removed.
        for (int i = spriteList.Count; i > 0; )
        {
            UISpriteData sp = spriteList[--i];
            if (!added.Contains(sp)) spriteList.RemoveAt(i);
        }

        atlas.SortAlphabetically();
        atlas.MarkAsChanged();
    }

    /// <summary>
    /// 添加精灵到列表中
    /// </summary>
    /// <param name="sprites"></param>
    /// <param name="se"></param>
    /// <returns></returns>
    static UISpriteData AddSprite(List<UISpriteData> sprites, SpriteEntry se)
    {
        // Sprites are matched by name, so two textures with the same name end up as one sprite
        // holding the later entry's data.
        foreach (UISpriteData sprite in sprites)
        {
            if (sprite.name == se.name)
            {
                sprite.CopyFrom(se);
                return sprite;
            }
        }

        UISpriteData newSprite = new UISpriteData();
        newSprite.CopyFrom(se);
        sprites.Add(newSprite);
        return newSprite;
    }
}
