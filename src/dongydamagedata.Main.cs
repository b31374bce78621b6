public partial class dongydamagedata : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Main has an empty body, so calling it has no effect.
	/// </summary>
	public virtual void Main() {
	}
}
