/*
 * Marks shop entries when the scene starts, based on DataManager.Instance.gateLevel, which Start
 * reads once. It only activates unlockImage objects on the ShopManager's upgrade rows and per-hat
 * slots and never deactivates any, so images for levels it skips stay as the scene left them.
 * Which hat slots get the image is decided by comparing each slot's hatNum against value ranges
 * taken from the BoxcardManager's hatValueBoundary and goldHatValueBoundary arrays.
 */
using UnityEngine;

public class LockManager : MonoBehaviour
{
    /// <summary>
    /// Source of hatValueBoundary and goldHatValueBoundary; both are read at index 7, so each needs
    /// at least eight entries.
    /// </summary>
    public BoxcardManager boxcardManager;
    /// <summary>
    /// Owns upgradeList, normalHatList and normalHatSetInfo; normalHatSetInfo is read with the same
    /// index i as normalHatList, so it must be at least as long.
    /// </summary>
    public ShopManager shopManager;

    /// <summary>
    /// Runs once, so a change to gateLevel later in the scene is not reflected here.
    /// </summary>
    void Start()
    {
        InitLockItem();
    }

    /// <summary>
    /// Each case that does work shows the image for every hat slot whose value falls in a half-open
    /// range [low, high); a higher gate level raises the low bound, so fewer slots match. For
    /// levels n from 1 to 6 there are two ranges: normal values from hatValueBoundary[n] up to
    /// hatValueBoundary[7], and gold values from goldHatValueBoundary[n-1] up to
    /// goldHatValueBoundary[7]. Example: gateLevel 3 matches values in [hatValueBoundary[3],
    /// hatValueBoundary[7]) or [goldHatValueBoundary[2], goldHatValueBoundary[7]).
    /// </summary>
    void InitLockItem()
    {
        switch( DataManager.Instance.gateLevel )
        {
	        case 0 :
		        // Upgrade rows 3 through 9 get the image, so upgradeList needs at least ten
		        // entries.
		        for( int i = 3; i < 10; i++ )
	            {
	                shopManager.upgradeList[i].unlockImage.SetActive( true );
	            }
	
	            // Unlike the later cases, level 0 checks a single range that runs from
	            // hatValueBoundary[0] up to goldHatValueBoundary[7].
	            for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                // Each hat set is read as three slots: hatNum and unlockImage are both indexed
	                // 0 to 2.
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[0] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 1 :
		        // At level 1 only upgrade rows 7 to 9 get the image; level 2 and above leave every
		        // upgrade row untouched.
		        for( int i = 7; i < 10; i++ )
	            {
	                shopManager.upgradeList[i].unlockImage.SetActive( true );
	            }
	            
	            for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[1] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    // The two checks are independent, so a value in either range shows the
	                    // image, and a value in both simply activates it twice.
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[0] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 2 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[2] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[1] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 3 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[3] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[2] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 4 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[4] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[3] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 5 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[5] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[4] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 6 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.hatValueBoundary[6] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.hatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[5] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    case 7 :
		        for( int i = 0; i < shopManager.normalHatList.Length; i++ )
	            {
	                for( int j = 0; j < 3; j++ )
	                {
	                    // Level 7 checks only the gold range starting at goldHatValueBoundary[6];
	                    // values in the normal range get no image.
	                    if( shopManager.normalHatSetInfo[i].hatNum[j] >= boxcardManager.goldHatValueBoundary[6] && shopManager.normalHatSetInfo[i].hatNum[j] < boxcardManager.goldHatValueBoundary[7] )
	                    {
	                        shopManager.normalHatList[i].unlockImage[j].SetActive( true );
	                    }
	                }
	            }
		        break;
		    // Level 8 and any other value, negatives included, change nothing.
		    case 8 :
		        break;
		    default :
		        break;
        }
    }
}
