/*
 * Serializable field setup: the stage transform, three backdrop colors, and the tile size and
 * spacing vectors that a grid's layout is built from.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class FieldSettings
    {
        public Transform Stage;
        public Color BackdropOutlineColor;
        public Color BackdropFaceColor;
        public Color BackdropDimColor;
        public Vector2 TileSize;
        public Vector2 TileSpacing;
    }
}
