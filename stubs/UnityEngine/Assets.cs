// Stand-in for UnityEngine (Unity engine): assets (Sprite, Texture2D, AudioClip, Material, Mesh ...) as blank placeholders that hold their values; no art is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        internal Sprite() { texture = new Texture2D(1, 1); rect = new Rect(0, 0, 1, 1); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
    }
}
