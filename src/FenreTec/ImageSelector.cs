/*
 * Shows a sprite picked by name from a Spritesheet on this GameObject's UI Image, and switches the
 * Image between Simple and Sliced drawing to match the sprite's border. On Reset it copies the
 * sheet from the nearest ancestor ImageSelector that has one set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenreTec {

    [RequireComponent(typeof(Image))]
    public class ImageSelector : SpriteSelectorBehaviour {

        public override Sprite GetCurrent()
        {
            var image = GetComponent<Image>();
            return image ? image.sprite : null;
        }

        protected override void Apply(Sprite sprite)
        {
            var image = GetComponent<Image>();
            if (image != null) {
                image.sprite = sprite;
                // spritesheet must already be assigned, because its material is read here; a sheet
                // without a material leaves the Image's current material in place.
                if (spritesheet.material) {
                    image.material = spritesheet.material;
                }
                // Only Simple and Sliced are swapped: a bordered sprite moves to Sliced and a
                // borderless one back to Simple, while Tiled or Filled stay as set.
                if (image.hasBorder) {
                    if (image.type == Image.Type.Simple) {
                        image.type = Image.Type.Sliced;
                    }
                }
                else {
                    if (image.type == Image.Type.Sliced) {
                        image.type = Image.Type.Simple;
                    }
                }
            }
        }

        void Reset() {
            var parent = transform.parent;
            while (parent) {
                var selector = parent.GetComponent<ImageSelector>();
                if (selector && selector.spritesheet != null) {
                    spritesheet = selector.spritesheet;
                    break;
                }
                parent = parent.parent;
            }
        }
    }
}
