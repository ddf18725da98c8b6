/*
 * Fills two optional sets of UI texts with a decoration part's level, happy points, harvest
 * interval and harvest cap, before and after strengthening. Setup shows the target at its current
 * level in the before set. The after set shows the material's master data at the summed level of
 * both parts, clamped to the target's maximum. Without a material the after set shows dashes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DecoPartsStrengthenBeforeAfter : MonoBehaviour
{
    [Serializable]
    public class DecoPartsParameter
    {
        public Text LevelText;
        public Text HappyPointText;
        public Text HarvestIntervalText;
        public Text HarvestMaxText;

        /// <summary>
        /// Any unassigned Text is skipped. A level at or above data.MaxLevel prints "MAX" instead
        /// of "Lv" and the number, and null data writes "--" to every assigned field.
        /// </summary>
        public void SetData( MasterData.MasterDecopartsData data , int level )
        {
            if( data != null )
            {
                if( LevelText != null )
                {
                    if( level >= data.MaxLevel )
                    {
                        LevelText.text = "MAX";
                    }
                    else 
                    {
                        LevelText.text = "Lv" + level;
                    }
                }

                if( HappyPointText != null )
                {
                    HappyPointText.text = DecoPartsUtility.GetHappyPointValue( data , level ).ToString();
                }

                if( HarvestIntervalText != null )
                {
                    HarvestIntervalText.text = DecoPartsUtility.GetHervetSpeedText( data , level ); 
                }

                if( HarvestMaxText != null )
                {
                    HarvestMaxText.text = DecoPartsUtility.GetHarvetMaxValue( data , level ).ToString();
                }
            }
            else 
            {
                if( LevelText != null )
                {
                    LevelText.text = "--";
                }

                if( HappyPointText != null )
                {
                    HappyPointText.text = "--";
                }
                
                if( HarvestIntervalText != null )
                {
                    HarvestIntervalText.text = "--"; 
                }

                if( HarvestMaxText != null )
                {
                    HarvestMaxText.text = "--";
                }
            }
        }
    }

    [SerializeField]
    private DecoPartsParameter m_BeforeDecoParam;
    [SerializeField]
    private DecoPartsParameter m_AfterDecoParam;

    public DecoPartsParameter BeforeDataParam { get { return m_BeforeDecoParam; } }
    public DecoPartsParameter AfterDataParam { get { return m_AfterDecoParam; } }

    public void Setup( UserDecopartsData strengthenData , UserDecopartsData expendData )
    {
        // strengthenData is dereferenced without a check, so it must not be null.
        m_BeforeDecoParam.SetData( strengthenData.MasterData , strengthenData.Level );

        if( expendData != null )
        {
            // Example: target level 3 plus material level 2 with MaxLevel 4 gives 5, which is
            // clamped to 4, so the after level reads "MAX".
            int addedLevel = strengthenData.Level + expendData.Level;

            if( addedLevel > strengthenData.MasterData.MaxLevel )
            {
                addedLevel = strengthenData.MasterData.MaxLevel;
            }

            m_AfterDecoParam.SetData( expendData.MasterData , addedLevel );
        }
        else 
        {
            // Passing null data makes SetData write "--" placeholders in the after set.
            m_AfterDecoParam.SetData( null , 0 );
        }
    }    
}
