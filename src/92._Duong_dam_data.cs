public partial class dongydamagedata : UnityEngine.MonoBehaviour {
	public override void Main() {
	}
}
