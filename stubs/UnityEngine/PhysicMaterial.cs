// Stand-in for the Unity engine: PhysicMaterial (only bounciness is used by the stand-in physics).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float bounciness;

		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}
}
