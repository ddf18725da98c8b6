namespace SoundControl
{
    /// <summary>
    /// 3D SE の鳴らし方 (SoundManager.Se3DPlay): OneShot puts the player on the guide object, Sync
    /// makes it a child of the guide object, Async a separate object, Attach a separate object that
    /// Play3D follows.
    /// </summary>
    public enum Se3DType
    {
        Sync,
        Async,
        Attach,
        OneShot,
    }
}
