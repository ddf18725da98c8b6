using UnityEngine;



public class GostBlendCamera : App.SingletonMonoBehaviour<GostBlendCamera>
{
	[SerializeField]
	private Material m_Material;

	private float m_Alpha;
	private float m_NextAlpha;
	private float m_Direction;

	private int m_PropertyID;


	private Color m_Color;

	public void SetGostRenderTexture( Texture tex )
	{
		m_Material.mainTexture = tex;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		m_Alpha = 1.0f;
		// Copies the material colour once, so later fades keep its RGB and change only alpha.
		m_Color = m_Material.color;
  }

	public void Fade(float alpha, float time)
	{
		m_NextAlpha = alpha;
		// Rate in alpha per second; a time of zero gives infinity here unless alpha is already at the target.
		m_Direction = (m_NextAlpha == m_Alpha) ? 0.0f : (m_NextAlpha-m_Alpha) / time;
	}

	private void Update()
	{
		if (m_Direction != 0.0f)
		{
			m_Alpha += m_Direction*Time.deltaTime;

			float diff = m_NextAlpha - m_Alpha;
			// Sign flip means the target was passed this frame, so alpha snaps to it and fading
			// stops.
			if (diff*m_Direction < 0.0f)
			{
				m_Alpha = m_NextAlpha;
				m_Direction = 0.0f;
			}

			m_Color.a = m_Alpha;
			this.m_Material.color = m_Color;
		}		
	}
}
