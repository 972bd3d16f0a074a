/*
 * Lays out one store section, a titled grid of items inside a scroll view. SetSectionProperties
 * stores the name, filter flag and content type, and Reposition re-lays out the grid shortly after
 * it is asked to.
 */
using System.Collections;
using UnityEngine;
using DLC;

public class SectionBehaviour : MonoBehaviour
{
	public Transform itemsList;
	public StoreSectionContentType ContentType;
	public bool ShowInFilter;

	private UIGrid packageGrid;
	private UIScrollView packageScroll;

	[SerializeField]
	private UILabel sectionName;

	private string _name;

	void Awake()
	{
		this.packageGrid = this.itemsList.GetComponent<UIGrid>();
		this.packageScroll = packageGrid.GetComponentInParent<UIScrollView>();
	}

	public void SetSectionProperties(string name, bool ShowInFilter, StoreSectionContentType ContentType)
	{
		// A null or empty name leaves every property unchanged, including ShowInFilter and
		// ContentType.
		if (string.IsNullOrEmpty(name))
			return;
		else
		{
			this._name = name;
			this.ShowInFilter = ShowInFilter;
			this.ContentType = ContentType;
			if (this.ContentType != StoreSectionContentType.BANNER)
				this.sectionName.text = this._name.ToUpper();
		}
	}

	public void Reposition()
	{
		// Unity cannot start a coroutine on an inactive object, so inactive sections skip the
		// layout.
		if (this.gameObject.activeInHierarchy)
			StartCoroutine(RepositionCoroutine());
	}

	IEnumerator RepositionCoroutine()
	{
		yield return new WaitForSeconds(0.05f);
		this.packageGrid.Reposition();
		this.packageScroll.ResetPosition();
		// Banner sections are snapped back to local x of 0, keeping their y and z.
		if (this.ContentType == StoreSectionContentType.BANNER)
			this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
