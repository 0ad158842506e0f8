using UnityEngine;

public class ShowStunned : MonoBehaviour
{
	private Animator _animator;

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Forced every frame so the animator stays in the Knockout state.
		_animator.Play(Animator.StringToHash("Knockout"));
	}
}
