/*
 * Floating damage label pinned over a fixed world point. Awake caches the text, camera and font
 * size, and SetDamage writes the number and picks a random drift direction. Update re-projects the
 * point to the screen, drifts and fades the text, and destroys the object once alpha reaches 0.
 */
using UnityEngine;
using TMPro;

public class DamageNumber : MonoBehaviour
{
	/// <summary>
	/// This is a world position, not a transform, so the label stays where the hit happened.
	/// </summary>
	public Vector3 targetObject;
	public float moveSpeed = 2f;
	public float fadeSpeed = 1f;
	private float alpha = 1f;

	private RectTransform buttonRectTransform;
	private Camera mainCamera;
	private TextMeshProUGUI damageText;

	private Vector3 moveDirection;

	void Awake(){
		damageText = transform.Find("DamageNumber").GetComponent<TextMeshProUGUI>();
		buttonRectTransform = GetComponent<RectTransform>();
		mainCamera = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<Weapon>().netCam;
		damageText.fontSize = Options.damageNumberSize;
	}

	public void SetDamage(int damage)
	{
		damageText.text = damage.ToString();

		moveDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
	}

	void Update()
	{
		Vector3 screenPosition = mainCamera.WorldToScreenPoint(targetObject);
		buttonRectTransform.position = screenPosition;

		RectTransform textRectTransform = damageText.GetComponent<RectTransform>();
		textRectTransform.position += moveDirection * moveSpeed * Time.deltaTime;

		alpha -= fadeSpeed * Time.deltaTime;
		damageText.color = new Color(damageText.color.r, damageText.color.g, damageText.color.b, alpha);

		if (alpha <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
