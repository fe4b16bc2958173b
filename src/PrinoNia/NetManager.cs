/*
 * Holds the client's connection state and runs every kind of login, plus a keep-alive ping.
 * IsNetLogin combines the start flag, the status value, the socket and pending login retries into
 * one answer, and RunLogin uses it to decide whether to send the player to the Login scene. Guest,
 * normal, sign-up and social logins check their credentials and then call
 * NetLogin.AccountRegistAuth, while offline login finishes locally. Update_ConnectPing sends a
 * ping or reconnects, Recv_ConnectPing records the reply, and CheckPingRetryLogin and
 * GetPingDelayTime measure how long replies have been outstanding, using the ping fields they all
 * share.
 */
using System;
using TalvoLio;

namespace PrinoNia {

    public class NetManager : EvvafenStd.Singleton<NetManager> {

        private int m_NetStatus = 0;
        private bool m_NetStart = false; // 네트워크 시작.
        private int m_RetryLoginCount;

        public NetManager() {
        }

        public bool IsNetStart() {
            return m_NetStart;
        }
        public void SetNetStart( bool _start ) {
            m_NetStart = _start;
        }

        public bool IsNetworkPlay() {
            return true;
        }

        /// <summary>
        /// The checks run in order, and the first failing one returns false, so true needs all
        /// four: the network is started, no login retries are pending, the socket is valid, and the
        /// status is NORMAL.
        /// </summary>
        public bool IsNetLogin() {
            if ( m_NetStart == false ) {
                return false;
            }
            if ( Net.Instance.GetRetryLoginCount() > 0 ) {
                return false;
            }
            if ( Net.Instance.IsValidSocket() == false ) {
                return false;
            }
            if ( m_NetStatus == (int)CommonValue.eNetStatus.NORMAL ) {
                return true;
            }
            return false;
        }

        public int GetNetStatus() {
            return m_NetStatus;
        }
        public void SetNetStatus( int _status ) {
            m_NetStatus = _status;
        }

        public bool IsAutoLogin() {
            return true;
        }

        /// <summary>
        /// IsAutoLogin always returns true, so the result depends only on whether a login auth
        /// token is stored.
        /// </summary>
        public bool IsPossibleAutoLogin() {
            if ( IsAutoLogin() == false ) {
                return false;
            }
            int nAccountType = EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.AccountType;
            if ( EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.HasLoginAuthToken() == true ) {
                return true;
            }
            return false;
        }

        public void RunLogin() {
            // Local user data is loaded first so that the checks below see the saved login and
            // account type.
            EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.LoadLocal();

            // 로그인이 되어 있으면 통과.
            if ( EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.IsLogined() == true ) {
                return;
            }
            // 로그인 스캔씨면 통과.
            if ( EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() == TalvoLio.eSceneType.Login ) {
                return;
            }
            // 네트워크 연결중.
            if ( EvvafenStd.Singleton<NetManager>.Instance.IsNetLogin() == true ) {
                return;
            }

            // 로그인 진행중.
            if ( NetLogin.Instance.accountLogined == true ) {
                return;
            }

            bool bIsLoginScene = false;
            if ( IsPossibleAutoLogin() == false ) {
            }
            // Only the account type decides the move, so an OFFLINE user stays in the current
            // scene and any other type is sent to Login.
            if ( EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.AccountType != (int)CommonValue.eAccountType.OFFLINE ) {
                bIsLoginScene = true;
            }
            // 로그인할 준비가 안되었다면 로그인 화면으로 이동.
            if ( bIsLoginScene == true && EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() != TalvoLio.eSceneType.Login ) {
                GameManager.Instance.MoveScene( "Login" );
                return;
            }
        }

        // 게스트 로그인.
        public bool GuestLogin() {
            string strDeviceID = EvvafenStd.Singleton<GameSetting>.Instance.DeviceID;
            if ( strDeviceID.Length <= 0 ) {
                UnityEngine.Debug.LogError( "deviceId Length is zero." );
                return false;
            }
            // id, pw는 서버에서 내린다.
            EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.SetAccountType( (int)CommonValue.eAccountType.DEVICE, false );
            // The first argument is 0 here and in both sign-up paths below, whereas EvvafenLogin
            // passes 1.
            return NetLogin.Instance.AccountRegistAuth( 0, (int)CommonValue.eAccountType.DEVICE, string.Empty, string.Empty );
        }

        // 일반 로그인.
        public bool EvvafenLogin( eAccountType _accountType ) {
            // Any type other than Normal returns false without contacting the server.
            if ( _accountType != eAccountType.Normal ) {
                return false;
            }

            string strAccountName = EvvafenStd.Singleton<UserManager>.Instance.AccountName;
            string strPassword = EvvafenStd.Singleton<UserManager>.Instance.Password;
            // Both ranges are inclusive: a 5-character name fails and a 40-character one passes,
            // and a password needs 4 to 32 characters. EvvafenRegistLogin and SocialSignUp repeat
            // the same limits, so a change must be made in all three.
            if ( strAccountName.Length < 6 || strAccountName.Length > 40 ) {
                UnityEngine.Debug.LogError( "ID Length Error!! Len:" + strAccountName.Length );
                return false;
            }
            if ( strPassword.Length < 4 || strPassword.Length > 32 ) {
                UnityEngine.Debug.LogError( "Password Length Error!! Len:" + strPassword.Length );
                return false;
            }
            EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.SetAccountType( (int)_accountType, false );
            return NetLogin.Instance.AccountRegistAuth( 1, 1, strAccountName, strPassword );
        }

        // 회원가입
        public void EvvafenRegistLogin() {
            // This returns void and discards the result of AccountRegistAuth, so a rejected name
            // or password shows up only in the log.
            string strAccountName = TalvoLio.UserManager.Instance.AccountName;
            string strPassword = TalvoLio.UserManager.Instance.Password;
            if ( strAccountName.Length < 6 || strAccountName.Length > 40 ) {
                UnityEngine.Debug.LogError( "ID Length Error!! Len:" + strAccountName.Length );
                return;
            }
            if ( strPassword.Length < 4 || strPassword.Length > 32 ) {
                UnityEngine.Debug.LogError( "Password Length Error!! Len:" + strPassword.Length );
                return;
            }
            // 일반 로그인 회원가입.
            NetLogin.Instance.AccountRegistAuth( 0, 1, strAccountName, strPassword );
        }

        // 소셜 회원가입.
        public bool SocialSignUp() {
            string strAccountName = UserManager.Instance.AccountName;
            string strPassword = UserManager.Instance.Password;
            if ( strAccountName.Length < 6 || strAccountName.Length > 40 ) {
                UnityEngine.Debug.LogError( "ID Length Error!! Len:" + strAccountName.Length );
                return false;
            }
            if ( strPassword.Length < 4 || strPassword.Length > 32 ) {
                UnityEngine.Debug.LogError( "Password Length Error!! Len:" + strPassword.Length );
                return false;
            }
            // Unlike the other paths, this does not set the account type, so the caller must store
            // it on UserManager beforehand.
            return NetLogin.Instance.AccountRegistAuth( 0, UserManager.Instance.AccountType, strAccountName, strPassword );
        }

        // 오프라인 로그인.
        public bool OfflineLogin() {
            // The account type is set before the local user is created, and completion is
            // signalled without any server request, so this always returns true.
            EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.SetAccountType( (int)CommonValue.eAccountType.OFFLINE, true );
            EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.CreateLocalUser();
            NetLogin.Instance.OnUserLoginCompleted();
            return true;
        }

        /// <summary>
        /// These fields are shared by the send, receive and check methods, and all times are server
        /// ticks. s_waitPingCount counts pings sent since the last reply.
        /// </summary>
        int s_sendPingCount = 0;
        int s_recvPingCount = 0;
        int s_waitPingCount = 0;
        long s_pingSendTime = 0;
        long s_pingRecvTime = 0;

        // 연결 살아있는지 체크.
        public void Update_ConnectPing( bool hasLoading ) {

            // Scenes that compare at or below Login, including Login itself, get no ping.
            if ( EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() <= TalvoLio.eSceneType.Login ) {
                return;
            }

            // While not logged in, this call reconnects and re-authenticates instead of pinging.
            if ( IsNetLogin() == false ) {
                Net.Instance.ReconnectSocket();

                NetLogin.Instance.AccountQuickAuth();
                return;
            }

            long currServerTick = TalvoLio.UserManager.Instance.GetServerTimeTick();

            s_sendPingCount++;
            s_waitPingCount++;
            s_pingSendTime = currServerTick;

            long clientElapsedTime = 0;

            ActionParam reqParam = new ActionParam();
            reqParam["pingType"] = (int)PrinoNia.CommonValue.ePingType.SEND;
            reqParam["pingCount"] = s_sendPingCount;
            reqParam["clientTime"] = currServerTick;
            reqParam["clientElapsedTime"] = clientElapsedTime;

            // Recv_ConnectPing handles the reply and reads back the values put into reqParam here.
            Net.Instance.Send( (int)CommonValue.eProtocolAction.CONN_CONNECT_PING, reqParam, hasLoading, Recv_ConnectPing );
        }

        public void Recv_ConnectPing( eNetReceiveType type, GameAction gameAction ) {
            ActionParam reqData = gameAction.GetRequestData();
            ActionResult resData = gameAction.GetResponseData();

            DateTime currServerTime = TalvoLio.UserManager.Instance.GetServerTime();
            long currServerTick = TalvoLio.UserManager.Instance.GetServerTimeTick();
            // These casts must match the types stored by Update_ConnectPing: an int count and a
            // long tick.
            int reqPingType = (int)reqData["pingType"];
            int reqPingCount = (int)reqData["pingCount"];
            long reqClientTime = (long)reqData["clientTime"];

            // This is the round trip: sent at tick 10000 and received at 10250 gives 250.
            long clientElapsedTime = currServerTick - reqClientTime;

            s_recvPingCount++;
            // The wait count drops to 0 on any reply, which is what marks the connection as
            // healthy for the checks below.
            s_waitPingCount = 0;
            s_pingRecvTime = currServerTick;

            // 접속정보 초기화.
            if ( GameManager.Instance.GetNetWorking() == true ) {
                GameManager.Instance.SetNetWorking( false );
            }

            // After a reply to a SEND ping, the send count advances and the send time restarts at
            // the current tick, while s_waitPingCount stays at 0.
            if ( reqPingType == (int)CommonValue.ePingType.SEND ) { // send ping.
                // 서버에 ping을 보낸 상태면 다시 준비.
                s_sendPingCount++;
                s_waitPingCount = 0;
                s_pingSendTime = currServerTick;
            } else if ( reqPingType == (int)CommonValue.ePingType.RESPONSE ) { // response ping.
                long serverElapsedTime = (long)resData["ServerElapsedTime"];
                UnityEngine.Debug.Log( "[SERVER] pingCount = " + s_sendPingCount + ", ElapsedTime = " + serverElapsedTime );
            }
        }

        long retryLoginTime = 0;
        long checkPingDelayTime = 0;
        /// <summary>
        /// retryLoginTime keeps the first tick of an unhealthy stretch, which covers the time
        /// before login and while pings are waiting. Each healthy call moves both timers to the
        /// current tick.
        /// </summary>
        public void CheckPingRetryLogin() {
            if ( IsNetStart() == false ) {
                return;
            }

            if ( EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene() <= TalvoLio.eSceneType.Login ) {
                return;
            }

            long currServerTick = TalvoLio.UserManager.Instance.GetServerTimeTick();

            if ( IsNetLogin() == true && s_waitPingCount == 0 ) {
                retryLoginTime = currServerTick;
                checkPingDelayTime = currServerTick;
                return;
            }

            if ( retryLoginTime == 0 ) {
                retryLoginTime = currServerTick;
            }

            // For example, a stretch that starts at tick 20000 and is checked at 25500 gives 5500,
            // which meets the 5000 threshold.
            long deltaMS = currServerTick - retryLoginTime;

            if ( deltaMS >= 5000 ) {
            }
        }

        public long GetPingDelayTime() {
            // With no ping waiting, the timer is cleared, so the next wait starts timing from its
            // first call.
            if ( s_waitPingCount <= 0 ) {
                checkPingDelayTime = 0;
                return 0;
            }
            long currServerTick = TalvoLio.UserManager.Instance.GetServerTimeTick();
            // The first call during a wait stamps the start. For example, a stamp at 8000 read
            // again at 8300 gives a delay of 300.
            if ( checkPingDelayTime == 0 ) {
                checkPingDelayTime = currServerTick;
            }
            long deltaMS = currServerTick - checkPingDelayTime;
            return deltaMS;
        }

    }
}
