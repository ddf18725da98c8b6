namespace SoundControl
{
    /// <summary>
    /// フェードの種類: VolumeChange only changes the volume; PlayStop stops the sound when the fade
    /// ends (Stop is its other name, SoundTest).
    /// </summary>
    public enum FadeType
    {
        VolumeChange,
        PlayStop,
        Stop = PlayStop,
    }
}
