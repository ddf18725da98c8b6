/*
 * Does the same job as ImageSelector for a SpriteRenderer: Apply swaps the renderer's sprite, and
 * also its material when the sheet has one. Reset copies the spritesheet from the nearest ancestor
 * SpriteSelector that has one set.
 */
using UnityEngine;

namespace FenreTec {
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteSelector : SpriteSelectorBehaviour {

        public override Sprite GetCurrent()
        {
            var renderer = GetComponent<SpriteRenderer>();
            return renderer ? renderer.sprite : null;
        }

        protected override void Apply(Sprite sprite)
        {
            var renderer = GetComponent<SpriteRenderer>();
            if(renderer) {
                renderer.sprite = sprite;
                if (spritesheet.material) {
                    renderer.material = spritesheet.material;
                }
            }
        }

        void Reset() {
            var parent = transform.parent;
            // Walks up to the root and stops at the first ancestor whose selector has a sheet;
            // ancestors with no selector, or one without a sheet, are skipped.
            while (parent) {
                var selector = parent.GetComponent<SpriteSelector>();
                if (selector && selector.spritesheet != null) {
                    spritesheet = selector.spritesheet;
                    break;
                }
                parent = parent.parent;
            }
        }
    }
}
