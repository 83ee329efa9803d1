/*
 * The rewarded-video state that is saved: whether a video may be watched now, how many were
 * watched, and when the cool-down ends.
 */
[System.Serializable]
public class AdVideoInfo
{
	public bool canWatchVideo;
	public int watchVideoCnt;
	public System.DateTime coolTimeEndTime;

	public void InitAdVidoeInfo(bool canWatchVideo, int watchVideoCnt, System.DateTime coolTimeEndTime)
	{
		this.canWatchVideo = canWatchVideo;
		this.watchVideoCnt = watchVideoCnt;
		this.coolTimeEndTime = coolTimeEndTime;
	}
}
