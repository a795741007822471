using UnityEngine;

/// <summary>
/// Its label says that the selected plane is downloading, while it is set and not ready.
/// </summary>
public class AirplaneDownloadStatus : MonoBehaviour
{
	public AirplaneData SelectedAirplane;

	private void Update()
	{
		GetComponent<UILabel>().text = SelectedAirplane != null && !SelectedAirplane.IsReady
			? string.Format(Localization.Get("AirplaneDownloading"), SelectedAirplane.name)
			: "";
	}
}
