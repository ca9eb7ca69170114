// Stand-in for Colorful's GaussianBlur camera image effect: nothing is rendered, the component
// only holds its settings for the host to read.
using UnityEngine;

namespace Colorful {
	public class GaussianBlur : MonoBehaviour {
		public int Passes;
		public float Downscaling;
		public float Amount;
	}
}
