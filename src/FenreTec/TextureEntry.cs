/*
 * Holds one source texture for an atlas and tracks three boxes: rect, the placed area including
 * padding on every side; drawRect, the part of the source that gets copied; and trimCoord, the box
 * around its opaque pixels. Callers size and place an entry with Trim, Rotate and MoveTo. Draw
 * then writes its pixels into the atlas, first passed through TextureUtility.ExtendColor when
 * configured, and surrounds them with padding bands chosen by the padding method. Pixel reads
 * clamp their coordinates, so positions out of range take the colour of the nearest edge inside
 * the trimmed box.
 */
using UnityEngine;

namespace FenreTec {
    public class TextureEntry {
        /// <summary>
        /// Inclusive bounds in GetPixels32 row order: right and bottom are the last column and row,
        /// not one past them.
        /// </summary>
        private class Coord {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public Coord(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
        }

        public Texture2D texture { get; private set; }
        public TextureRect rect { get; private set; }
        public TexturePadding padding { get; private set; }
        public bool rotated { get; private set; }
        public int extendColorDistance { get; private set; }

        private Coord trimCoord;
        private TextureRect drawRect;
        private static readonly int defaultExtendColorDistance = 2;
        private static readonly Color32 clearColor = new Color32(0, 0, 0, 0);

        public TextureEntry(Texture2D texture, TexturePadding padding)
            : this(texture, padding, defaultExtendColorDistance)
        {}

        public TextureEntry(Texture2D texture, TexturePadding padding, int extendColorDistance)
        {
            // Until Trim runs the whole texture is drawn; for example a 64x32 texture with padding
            // 2 gets a 68x36 rect.
            drawRect = new TextureRect(0, 0, texture.width, texture.height);
            rect = new TextureRect(0, 0, drawRect.width + padding.amount * 2, drawRect.height + padding.amount * 2);
            trimCoord = new Coord(0, 0, texture.width - 1, texture.height - 1);

            this.texture = texture;
            this.padding = padding;
            this.extendColorDistance = extendColorDistance;
        }

        /// <summary>
        /// Only rect swaps its sides; drawRect keeps the source orientation, and the rotated flag
        /// tells Draw to transpose while copying. Calling Rotate twice restores the original state.
        /// </summary>
        public void Rotate()
        {
            // 幅と高さを入れ替え
            int t = rect.width;
            rect.width = rect.height;
            rect.height = t;
            rotated = !rotated;
        }

        public void MoveTo(int x, int y)
        {
            rect.left = x;
            rect.top = y;
        }

        public void Trim(bool fillExtendColor)
        {
            // Starts inverted (left and top at the far edge, right and bottom at zero), so the
            // first pixel with alpha above zero sets the box; a fully transparent texture leaves
            // it inverted.
            Coord coord = new Coord(texture.width - 1, texture.height - 1, 0, 0);
            Color32[] pixels = texture.GetPixels32();

            for (int y = 0; y < texture.height; ++y) {
                int y_ = y * texture.width;
                for (int x = 0; x < texture.width; ++x) {
                    if (pixels[y_ + x].a > 0) {
                        if (x < coord.left) {
                            coord.left = x;
                        }
                        if (x > coord.right) {
                            coord.right = x;
                        }
                        if (y < coord.top) {
                            coord.top = y;
                        }
                        if (y > coord.bottom) {
                            coord.bottom = y;
                        }
                    }
                }
            }

            trimCoord = coord;

            // With fillExtendColor true only trimCoord changes: the whole texture is still drawn,
            // and InternalGetPixel recolours pixels outside the box from its nearest edge. With
            // false, drawRect and rect shrink to the box; for example opaque columns 10..20 give a
            // width of 11 plus twice the padding.
            if (fillExtendColor == false) {
                this.drawRect.left = trimCoord.left;
                this.drawRect.top = trimCoord.top;
                this.drawRect.width = trimCoord.right - trimCoord.left + 1;
                this.drawRect.height = trimCoord.bottom - trimCoord.top + 1;

                this.rect.width = this.drawRect.width + this.padding.amount * 2;
                this.rect.height = this.drawRect.height + this.padding.amount * 2;
            }
        }

        public void Draw(Texture2D dest, bool rotateWithFlip)
        {
            var pixels = this.texture.GetPixels32();
            // A distance of zero or less skips ExtendColor and uses the raw pixels.
            if (extendColorDistance > 0) {
                pixels = TextureUtility.ExtendColor(pixels, texture.width, texture.height, extendColorDistance);
            }
            if (this.rotated) {
                // DrawRotate receives the negated flag. Without RotationWithFlip the read is
                // mirrored, and mirroring plus the transpose gives a quarter turn; with
                // RotationWithFlip only the transpose is applied.
                DrawRotate(pixels, dest, !rotateWithFlip);
            } else {
                Draw(pixels, dest);
            }
        }

        private void Draw(Color32[] pixels, Texture2D dest)
        {
            GetPixelHandler handler = GetPixel;

            // Copies drawRect row by row into the area inside the padding, offset from the rect
            // corner by padding.amount on both axes.
            for (int y = 0; y < drawRect.height; ++y) {
                int _y = rect.top + padding.amount + y;
                int _x = rect.left + padding.amount;
                for (int x = 0; x < drawRect.width; ++x) {
                    dest.SetPixel(_x + x, _y, handler(pixels, x, y));
                }
            }

            if (padding.amount > 0) {
                DrawPadding(pixels, dest);
            }
        }

        private void DrawRotate(Color32[] pixels, Texture2D dest, bool withFlip)
        {
            GetPixelHandler handler = withFlip ? new GetPixelHandler(GetPixelFliped) : new GetPixelHandler(GetPixel);

            for (int y = 0; y < drawRect.height; ++y) {
                // Source row y becomes a destination column and source column x a destination row,
                // which transposes the image into the swapped rect.
                int _x = rect.left + padding.amount + y;
                int _y = rect.top + padding.amount;
                for (int x = 0; x < drawRect.width; ++x) {
                    dest.SetPixel(_x, _y + x, handler(pixels, x, y));
                }
            }

            if (padding.amount > 0) {
                DrawRotatePadding(pixels, dest, withFlip);
            }
        }
        
        private GetPixelHandler CreatePaddingPixelHandler(bool withFlip = false)
        {
            // ExtendRGB repeats edge colours fully transparent, ExtendRGBA repeats them with the
            // edge pixel's alpha, and every other method writes transparent black.
            switch (padding.method) {
                case TexturePadding.Method.ExtendRGB:
                    return withFlip ? new GetPixelHandler(GetPixelFlipedCutOutAlpha) : new GetPixelHandler(GetPixelCutOutAlpha);
                case TexturePadding.Method.ExtendRGBA:
                    return withFlip ? new GetPixelHandler(GetPixelFliped) : new GetPixelHandler(GetPixel);
                case TexturePadding.Method.Clear:
                    return GetClearColor;
                case TexturePadding.Method.None:
                    return GetClearColor;
                default:
                    return GetClearColor;
            }
        }

        private void DrawPadding(Color32[] pixels, Texture2D dest)
        {
            GetPixelHandler handler = CreatePaddingPixelHandler();
            
            // 上下のパディング
            for (int i = 0; i < padding.amount; ++i) {
                // Bands span the full rect width; x - padding.amount maps each band column onto
                // the source, and the reader clamps values below zero or past the width to an
                // edge. For example, with padding 2, destination column 0 reads source column 0,
                // and sampling row drawRect.height lands on the last row.
                for (int x = 0; x < rect.width; ++x) {
                    int _x = rect.left + x;
                    dest.SetPixel(_x, rect.top + i, handler(pixels, x - padding.amount, 0)); // top
                    dest.SetPixel(_x, rect.bottom - i - 1, handler(pixels, x - padding.amount, drawRect.height)); // bottom
                }
            }
            
            // 左右のパディング
            for (int i = 0; i < padding.amount; ++i) {
                // The left and right bands are written after the top and bottom ones, so the
                // corner pixels keep the values written here.
                for (int y = 0; y < rect.height; ++y) {
                    int _y = rect.top + y;
                    dest.SetPixel(rect.left + i, _y, handler(pixels, 0, y - padding.amount)); // left
                    dest.SetPixel(rect.right - i - 1, _y, handler(pixels, drawRect.width, y - padding.amount)); // right
                }
            }
        }

        private void DrawRotatePadding(Color32[] pixels, Texture2D dest, bool withFlip)
        {
            GetPixelHandler handler = CreatePaddingPixelHandler(withFlip);

            // 上下のパディング
            for (int i = 0; i < padding.amount; ++i) {
                // These are the same bands as DrawPadding with the axes swapped to match the
                // transposed content: source row 0 runs down the left edge and the last row down
                // the right edge, and the mirroring matches the content's.
                for (int y = 0; y < rect.height; ++y) {
                    int _y = rect.top + y;
                    dest.SetPixel(rect.left + i, _y, handler(pixels, y - padding.amount, 0));
                    dest.SetPixel(rect.right - i - 1, _y, handler(pixels, y - padding.amount, drawRect.height));
                }
            }

            // 左右のパディング
            for (int i = 0; i < padding.amount; ++i) {
                for (int x = 0; x < rect.width; ++x) {
                    int _x = rect.left + x;
                    dest.SetPixel(_x, rect.top + i, handler(pixels, 0, x - padding.amount));
                        dest.SetPixel(_x, rect.bottom - i - 1, handler(pixels, drawRect.width, x - padding.amount));
                    }
                }
            }

        private Color32 GetPixelFliped(Color32[] pixels, int x, int y)
        {
            // Mirrors x within drawRect before the normal clamped read; with width 4, column 0
            // reads column 3.
            return GetPixel(pixels, drawRect.width - 1 - x, y);
        }

        private Color32 GetPixelFlipedCutOutAlpha(Color32[] pixels, int x, int y)
        {
            return GetPixelCutOutAlpha(pixels, drawRect.width - 1 - x, y);
        }

        private Color32 GetPixel(Color32[] pixels, int x, int y)
        {
            // Clamps to drawRect, offsets into the texture and takes that pixel's alpha, then
            // InternalGetPixel takes the colour from the nearest pixel inside the trimmed box. For
            // example, with trim columns 10..20, x 5 gets column 10's colour with column 5's
            // alpha.
            x = Mathf.Clamp(x, 0, drawRect.width - 1) + drawRect.left;
            y = Mathf.Clamp(y, 0, drawRect.height - 1) + drawRect.top;
            Color32 pixel = pixels[y * texture.width + x];
            return InternalGetPixel(pixels, x, y, pixel.a);
        }

        private Color32 GetPixelCutOutAlpha(Color32[] pixels, int x, int y)
        {
            // No drawRect clamp here; only the trimmed box limits the read, and alpha is forced to
            // zero.
            x += drawRect.left;
            y += drawRect.top;
            return InternalGetPixel(pixels, x, y, 0);
        }

        private Color32 GetClearColor(Color32[] pixels, int x, int y)
        {
            return clearColor;
        }

        private Color32 InternalGetPixel(Color32[] pixels, int x, int y, byte alpha)
        {
            // Keeps every colour read inside the opaque box; before Trim that box spans the whole
            // texture.
            x = Mathf.Clamp(x, trimCoord.left, trimCoord.right);
            y = Mathf.Clamp(y, trimCoord.top, trimCoord.bottom);

            Color32 pixel = pixels[y * texture.width + x];
            pixel.a = alpha;
            return pixel;
        }

        /// <summary>
        /// The signature every pixel reader shares, so a draw loop can take any of them.
        /// </summary>
        private delegate Color32 GetPixelHandler(Color32[] pixels, int x, int y);
    }
}
