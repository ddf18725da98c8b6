// Stand-in for the MediaPlayerCtrl video player plug-in (Easy Movie Texture): plays nothing. Load makes
// it READY and calls OnReady on the next frame; Play makes it PLAYING, and after ClipLength seconds of
// game time spent playing it reaches END and calls OnEnd; Pause and Stop set those states.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		PLAYING,
		PAUSED,
		STOPPED,
		END,
	}

	public Action OnReady;
	public Action OnEnd;

	private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	private bool loading;
	private float played;

	// How long a clip plays, in seconds of game time (there is no video to measure).
	private const float ClipLength = 5f;

	public string FileName { get; private set; }

	public void Load(string fileName)
	{
		FileName = fileName;
		state = MEDIAPLAYER_STATE.NOT_READY;
		loading = true;
		played = 0f;
	}

	public void Play()
	{
		state = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause()
	{
		state = MEDIAPLAYER_STATE.PAUSED;
	}

	public void Stop()
	{
		state = MEDIAPLAYER_STATE.STOPPED;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return state;
	}

	public Texture2D GetVideoTexture()
	{
		return null;
	}

	void Update()
	{
		if (loading)
		{
			loading = false;
			state = MEDIAPLAYER_STATE.READY;
			if (OnReady != null)
			{
				OnReady();
			}
		}
		else if (state == MEDIAPLAYER_STATE.PLAYING && (played += Time.deltaTime) >= ClipLength)
		{
			state = MEDIAPLAYER_STATE.END;
			if (OnEnd != null)
			{
				OnEnd();
			}
		}
	}
}
