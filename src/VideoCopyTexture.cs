/*
 * Each frame, while the referenced MediaPlayerCtrl is paused or playing, shows its video texture
 * on this object's MeshRenderer material.
 */
using UnityEngine;
 
public class VideoCopyTexture : MonoBehaviour {
    public MediaPlayerCtrl m_srcVideo;
 
	// Use this for initialization
	void Start () {
 
	}
	
	// Update is called once per frame
	void Update () {
	    if ( m_srcVideo != null ) {
	        MediaPlayerCtrl.MEDIAPLAYER_STATE currState = m_srcVideo.GetCurrentState();
            if (currState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED || currState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
 
                // Skips frames with no texture yet, and assigns only when the material's main
                // texture differs, so an unchanged texture is not reassigned every frame.
                if (m_srcVideo.GetVideoTexture() != null && transform.GetComponent<MeshRenderer>().material.mainTexture != m_srcVideo.GetVideoTexture()) {
                    transform.GetComponent<MeshRenderer>().material.mainTexture = m_srcVideo.GetVideoTexture();
                }
            }
	    }
	}
}
