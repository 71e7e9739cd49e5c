/*
 * Gives a new body a template parsed from the initial template data, with BodyController's current
 * background, and loads it onto BodyController's selected body. LoadTemplate applies a saved
 * template and keeps a clone of it.
 */
using LitJson;
using UnityEngine;

public class BodyDecorator : MonoBehaviour
{
	public Transform Body;
	public Template BodyTemplate;

	void Start()
	{
		Body = transform;

		BodyTemplate = JsonMapper.ToObject<Template>(Resources.Load<TextAsset>("Data/InitialTemplate").text);
		BodyTemplate.Background = BodyController.Instance.CurrentBackground;
		BodyTemplate.Load(BodyController.Instance.Body,null);
	}

	// load from Recorder
	public void LoadTemplate(Template template)
	{
		template.Load(BodyController.Instance.Body, BodyController.Instance.BackgroundTran);
		BodyTemplate = template.Clone();
	}
}
