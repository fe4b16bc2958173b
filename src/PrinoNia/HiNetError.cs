/*
 * Reacts to a failed server action by logging it, notifying the Login scene's "ui" object through
 * LogInCB, and showing a localized toast for the error code. It then branches on the action: a
 * failed account or quick login blanks the stored auth token and returns to the Login scene, and
 * the purchase actions pass the error code to the NetUser billing handlers.
 */
using UnityEngine;
using System.Runtime.InteropServices;//dllimport.
using TalvoLio;

namespace PrinoNia {
    public class HiNetError : EvvafenStd.Singleton<HiNetError> {
        // 에러 처리.

        private static long reconnectTime = 0;

        static public void OnCommonErrorCallback( int nActionId, int nErrorCode, string strMsg ) {
            Debug.Log( string.Format( "Net actionId: {0}, error:{1}-{2}", nActionId, nErrorCode, strMsg ) );

            if ( EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() == eSceneType.Login ) {
                // DontRequireReceiver keeps this call from raising an error when the tagged object
                // has no LogInCB method.
                GameObject.FindWithTag( "ui" ).SendMessage( "LogInCB", SendMessageOptions.DontRequireReceiver );
            }

            if ( nErrorCode == (int)CommonValue.eErrorType.MSG_PACKET_LIMIT ) {
            } else if ( nErrorCode == (int)CommonValue.eErrorType.REQUEST_LIMIT ) {
            }

            string str_error = Localization.Get( "errorCode_" + nErrorCode );
            // The toast appears only when the lookup returns something other than its own key: for
            // error 42, a result equal to "errorCode_42" shows nothing.
            if ( string.Compare( str_error, "errorCode_"+ nErrorCode ) != 0 ) {
                GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.TOAST, str_error );
            }

            switch ( nActionId ) {
                case (int)CommonValue.eProtocolAction.GAME_ACCOUNT_LOGIN:
                case (int)CommonValue.eProtocolAction.GAME_ACCOUNT_QUICK_LOGIN: {
                    // The token is blanked first, and the scene move is skipped when already on
                    // Login, so that scene is not reloaded.
                    EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.SetLoginAuthToken( string.Empty, true );
                    if ( EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() != TalvoLio.eSceneType.Login ) {
                        GameManager.Instance.MoveScene( "Login" );
                    }
                }break;
                case (int)CommonValue.eProtocolAction.GAME_ACCOUNT_REGIST: {
                }break;
                case (int)CommonValue.eProtocolAction.MARKET_PURCHASE_CONFIRM:
                case (int)CommonValue.eProtocolAction.MARKET_PURCHASE_VERIFY:
                case (int)CommonValue.eProtocolAction.MARKET_PURCHASE_VERIFY2:
                case (int)CommonValue.eProtocolAction.MARKET_GET_BILLING_INFO: {
                    NetUser.ErrorCallback_BillingAndroid( nErrorCode );
                }break;
                default: {
                    // A cancel goes to its own handler; every other action ends with only the log
                    // and toast above.
                    if ( nActionId == (int)CommonValue.eProtocolAction.MARKET_PURCHASE_CANCEL ) {
                        NetUser.ErrorCallback_BillingAndroidCancel( nErrorCode );
                    }
                }break;
            }
            return;
        }
    }
}
