/*
 * Keeps obj under the pointer each frame, emits a burst of tap particles on press, and runs the
 * drag particles while held.
 */
using UnityEngine;
public class TapEffect : MonoBehaviour
{
	[SerializeField]
	GameObject obj;
	[SerializeField]
	ParticleSystem tapEffect;
	[SerializeField]
	ParticleSystem drugEffect;
	[SerializeField]
	Camera _camera;
	[SerializeField][MyRange(1, 200)]
	int emit;
	void Start()
	{
		drugEffect.Stop();
	}

	void Update()
	{
		// The z of the added forward vector supplies the depth: 10 units for a camera facing +z.
		Vector3 vec = _camera.ScreenToWorldPoint(Input.mousePosition + _camera.transform.forward * 10);
		obj.transform.position = vec;
 
		if (Input.GetMouseButtonDown(0))
		{
			tapEffect.Emit(emit);
			drugEffect.Play();
		}

		if (Input.GetMouseButtonUp(0))
		{
			drugEffect.Stop();
		}
	}
}
