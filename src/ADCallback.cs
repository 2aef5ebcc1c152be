/// <summary>
/// What ADManager.showVideo(ADCallback, int) calls back with the index it was given. The caller
/// of that overload implements it.
/// </summary>
public interface ADCallback
{
    void onVideoShow(int index);
    void onVideoComplete(int index);
    void onVideoFailed(int index);
    void onVideoClose(int index);
}
