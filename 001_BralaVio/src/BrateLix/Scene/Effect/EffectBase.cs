/*
 * Adds to GameBehaviour a settable AutoDestroy flag that defaults to false.
 */
namespace BrateLix.Scene.Effect {
	public class EffectBase : GameBehaviour {

		private bool autoDestroy;

		public bool AutoDestroy {
			get {
				return this.autoDestroy;
			}
			set {
				this.autoDestroy = value;
			}
		}
	}
}
