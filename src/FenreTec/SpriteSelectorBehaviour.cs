/*
 * Base for components that show a sprite chosen by name from a shared Spritesheet; each subclass
 * supplies how the sprite is read and written.
 */
using UnityEngine;

namespace FenreTec {
    public abstract class SpriteSelectorBehaviour : MonoBehaviour {

        public Spritesheet spritesheet;

		protected abstract void Apply(Sprite sprite);

        public abstract Sprite GetCurrent();

        public void Apply(string spriteName)
        {
            // Throws if spritesheet is unset; an unknown name yields null, which is passed on to
            // Apply.
            Apply(spritesheet[spriteName]);
        }

        public bool Contains(string spriteName)
        {
            return spritesheet != null ? spritesheet.Contains(spriteName) : false;
        }
    }
}
