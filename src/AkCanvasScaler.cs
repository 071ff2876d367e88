/*
 * Rescales and repositions each child of this object once, in Awake, from a reference resolution
 * to the real screen. Each child's anchored position and local scale are multiplied by per-axis
 * screen ratios, which MatchWidth or MatchHeight force to one uniform ratio. In those two modes it
 * also measures how far active children reach along the other axis, both before and after scaling.
 * It then shifts children on each side of the center so that this reach keeps the same share of
 * the real screen. Stretch only applies the two independent ratios.
 */
using UnityEngine;

public class AkCanvasScaler : MonoBehaviour
{
	#region Inspector Setting

	/// <summary>
	/// Chooses which ratio drives scaling and which axis gets edge shifting; only Awake reads it,
	/// so later changes have no effect.
	/// </summary>
	public UiScaleMode UI_SCALE_MODE = UiScaleMode.MatchWidth;

	/// <summary>
	/// Screen size is divided by both components, so each must be nonzero.
	/// </summary>
	public Vector2 referenceResolution;

	#endregion



	#region Private Variables

	/// <summary>
	/// Screen-to-reference ratios per axis; in the match modes both end up equal to the chosen one.
	/// </summary>
	float wmult;
	float hmult;
	/// <summary>
	/// Uniform ratio applied to the stored child bounds; it stays 0 in Stretch.
	/// </summary>
	float usedmult;
	/// <summary>
	/// Extents of active children before scaling, relative to the parent center; starting at 0
	/// keeps the high mark at least 0 and the low mark at most 0.
	/// </summary>
	float oldHighest = 0;
	float oldLowest = 0;
	/// <summary>
	/// The same extents measured after scaling.
	/// </summary>
	float newHighest = 0;
	float newLowest = 0;
	/// <summary>
	/// Each extent as a share of half the reference size on the measured axis.
	/// </summary>
	float highGapPercent = 0;
	float lowGapPercent = 0;
	/// <summary>
	/// Offsets added to children above or below the center (right or left in MatchHeight).
	/// </summary>
	float topVar = 0;
	float bottomVar = 0;

	#endregion



	#region Functions

	public void Awake ()
	{
		wmult = Screen.width / referenceResolution.x;
		hmult = Screen.height / referenceResolution.y;


		switch (UI_SCALE_MODE)
		{
			case UiScaleMode.MatchWidth:
				usedmult = wmult;
				hmult = wmult;
				break;

			case UiScaleMode.MatchHeight:
				usedmult = hmult;
				wmult = hmult;
				break;

			case UiScaleMode.Stretch:
				break;
		}


		// * Calculate native view space
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			// The cast throws if a child has no RectTransform.
			RectTransform child = (RectTransform)transform.GetChild(i);


			// Find component bounds using local scale and component size delta
			Vector2 compBounds = new Vector2 (child.sizeDelta.x * child.localScale.x, child.sizeDelta.y * child.localScale.y);


			// Calculate highest top and lowest bottom of component bounds
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				switch (UI_SCALE_MODE)
				{
					// With width fitted exactly, the vertical reach is what can differ from the
					// screen.
					case UiScaleMode.MatchWidth:
						if (oldHighest < (child.anchoredPosition.y + compBounds.y / 2))
							oldHighest = child.anchoredPosition.y + compBounds.y / 2;

						if (oldLowest > (child.anchoredPosition.y - compBounds.y / 2))
							oldLowest = child.anchoredPosition.y - compBounds.y / 2;
						break;

					case UiScaleMode.MatchHeight:
						if (oldHighest < (child.anchoredPosition.x + compBounds.x / 2))
							oldHighest = child.anchoredPosition.x + compBounds.x / 2;

						if (oldLowest > (child.anchoredPosition.x - compBounds.x / 2))
							oldLowest = child.anchoredPosition.x - compBounds.x / 2;
						break;
				}
			}


			// Adjust component positions to fit our new resolution
			child.anchoredPosition = new Vector2 (child.anchoredPosition.x * wmult, child.anchoredPosition.y * hmult);

			child.localScale = new Vector3 (child.localScale.x * wmult, child.localScale.y * hmult, child.localScale.z);


			// Calculate highest top and lowest bottom of the adjusted component bounds
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				switch (UI_SCALE_MODE)
				{
					case UiScaleMode.MatchWidth:
						// compBounds was taken before scaling, so multiplying it by usedmult gives
						// the scaled extent.
						if (newHighest < (child.anchoredPosition.y + (compBounds.y * usedmult) / 2))
							newHighest = child.anchoredPosition.y + (compBounds.y * usedmult) / 2;

						if (newLowest > (child.anchoredPosition.y - (compBounds.y * usedmult) / 2))
							newLowest = child.anchoredPosition.y - (compBounds.y * usedmult) / 2;
						break;

					case UiScaleMode.MatchHeight:
						if (newHighest < (child.anchoredPosition.x + (compBounds.x * usedmult) / 2))
							newHighest = child.anchoredPosition.x + (compBounds.x * usedmult) / 2;

						if (newLowest > (child.anchoredPosition.x - (compBounds.x * usedmult) / 2))
							newLowest = child.anchoredPosition.x - (compBounds.x * usedmult) / 2;
						break;
				}
			}
		}


		switch (UI_SCALE_MODE)
		{
			// Example: a 1080x1920 reference on a 1080x2340 screen gives ratio 1; a child reaching
			// y=960 gives highGapPercent 1 and newHighest 960, so topVar = 2340*0.5 - 960 = 210,
			// and upper children rise 210.
			case UiScaleMode.MatchWidth:
				// * Calculate highest top and lowest bottom of view space using reference resolution (as a percentage)
				highGapPercent = (oldHighest / (referenceResolution.y * 0.5f));
				lowGapPercent = (-oldLowest / (referenceResolution.y * 0.5f));

				// * Calculate how far up/down UI needs to shift to cover top/bottom of device
				topVar = ((Screen.height * (highGapPercent / 2f) ) - newHighest);
				// Negated so the bottom offset moves children downward; mirroring the example
				// gives -210.
				bottomVar = -((Screen.height * (lowGapPercent / 2f) ) + newLowest);
				break;

			case UiScaleMode.MatchHeight:
				highGapPercent = (oldHighest / (referenceResolution.x * 0.5f));
				lowGapPercent = (-oldLowest / (referenceResolution.x * 0.5f));

				topVar = ((Screen.width * (highGapPercent / 2f) ) - newHighest);
				bottomVar = -((Screen.width * (lowGapPercent / 2f) ) + newLowest);
				break;
		}


		// * Shift UI to cover the edges of device
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			// Each child is shifted, inactive ones included, though they were left out of the
			// extents; a child exactly at the center stays put.
			RectTransform child = (RectTransform)transform.GetChild(i);


			switch (UI_SCALE_MODE)
			{
				case UiScaleMode.MatchWidth:
					// Shift up
					if (child.anchoredPosition.y > 0)
						child.anchoredPosition = new Vector2 (child.anchoredPosition.x, child.anchoredPosition.y + topVar);

					// Shift down
					if (child.anchoredPosition.y < 0)
						child.anchoredPosition = new Vector2 (child.anchoredPosition.x, child.anchoredPosition.y + bottomVar);
					break;

				case UiScaleMode.MatchHeight:
					if (child.anchoredPosition.x > 0)
						child.anchoredPosition = new Vector2 (child.anchoredPosition.x + topVar, child.anchoredPosition.y);

					if (child.anchoredPosition.x < 0)
						child.anchoredPosition = new Vector2 (child.anchoredPosition.x + bottomVar, child.anchoredPosition.y);
					break;
			}
		}
	}

	#endregion
}



#region Declared Enums

// * The method UI will use to scale itself to fit device screen.
[System.Serializable]
public enum UiScaleMode
{
	MatchWidth,
	MatchHeight,
	/// <summary>
	/// Applies both ratios independently and skips edge shifting.
	/// </summary>
	Stretch
}

#endregion
