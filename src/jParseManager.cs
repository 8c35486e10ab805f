/*
 * Signs the player in through Google Play Games, Game Center, Facebook or a device-id guest
 * account, keeps the account type and id in SecurityPlayerPrefs, and loads and saves three records
 * (UserData, FishData, MaterialData) through BecomeParseServer under one user id built from both.
 * login stores the requested type, a platform callback fills loginID and loginType, then
 * loginSuccess starts the three loads, or during a guest session LoginSuccessEvent hands over to
 * loginFromGuest_Load or loginFromGuest_Write. Load results arrive at the handlers set in Start;
 * dataLoadSuccess copies each record into game singletons while a per-record flag makes the
 * matching save return early.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using Parse;


using System.Xml.Serialization;

public class jParseManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read through inst; null until some jParseManager's Awake has run.
    /// </summary>
    protected static jParseManager s_instance;
    public static jParseManager inst { get { return s_instance; } }

    /// <summary>
    /// Raised by loginSuccessAndSaveData with the combined user id when a platform sign-in finishes
    /// while jUserDefine.isGuestLogin is true.
    /// </summary>
    static public event Action<string> LoginSuccessEvent;

    /// <summary>
    /// Stored in SecurityPlayerPrefs as its int value, and its name is part of every user id, so
    /// reordering or renaming members changes what saved logins and stored records map to.
    /// Type_None (0) is what getLoginType returns when nothing is stored.
    /// </summary>
    public enum LoginType { Type_None, Type_GPG, Type_GameCenter, Type_FaceBook, Type_Guest };
    static string LOGINDATA_TYPE = "LOGINDATA_TYPE";
    static string LOGINDATA_ID = "LOGINDATA_ID";
    /// <summary>
    /// loginType and loginID are the active account: loads and saves build their user id from them,
    /// and Type_None makes every set*Data method return without saving.
    /// </summary>
    LoginType loginType = LoginType.Type_None;
    /// <summary>
    /// The account being signed into; the platform callbacks fill newLoginID, and
    /// loginFromGuest_Write copies both new values into the active pair.
    /// </summary>
    LoginType newLoginType = LoginType.Type_None;
    string loginID = string.Empty;
    string newLoginID = string.Empty;

    /// <summary>
    /// Each is true while dataLoadSuccess applies that record; the matching set*Data method returns
    /// early meanwhile, so no save is built from half-applied values.
    /// </summary>
    bool isSaveIng_UserData = false;
    bool isSaveIng_FishData = false;
    bool isSaveIng_MaterialData = false;

    void Awake()
    {
        // A second copy destroys its own GameObject and stops, leaving the first instance in
        // place.
        if (s_instance != null && inst != this)
        {
            Destroy(gameObject);
            return;
        }

        // Takes whichever active jParseManager FindObjectOfType returns, not necessarily this one,
        // and logs an error if none is found.
        s_instance = (jParseManager)FindObjectOfType(typeof(jParseManager));
        if (s_instance == null)
        {
            Debug.LogError("an instance of " + typeof(jParseManager) + "is need in the scene, but ther is none.");
        }
    }

    /// <summary>
    /// Routes BecomeParseServer's load results to the three handlers below; each receives the
    /// record type name and the stored object.
    /// </summary>
    void Start(){
        BecomeParseServer.dataLoadFail = dataLoadFail;
        BecomeParseServer.dataLoadSuccess = dataLoadSuccess;
        BecomeParseServer.dataLoadNotFound = dataLoadNotFound;
    }

    /// <summary>
    /// Only a missing UserData is handled: the start button is turned off and the buttons shown. A
    /// missing FishData or MaterialData is ignored.
    /// </summary>
    void dataLoadNotFound(string type, ParseObject obj){
        switch(type){
            case "UserData":
            {
                MonoSingleton<jStartManager>.inst.setStartButton(false);
                MonoSingleton<jStartManager>.inst.showButtons();
            }
            break;
        }
    }

    /// <summary>
    /// Any failure, for any record type, brings the login buttons back so sign-in can be tried
    /// again.
    /// </summary>
    void dataLoadFail(string type, ParseObject obj){
        MonoSingleton<jStartManager>.inst.showLoginButtons();
    }

    /// <summary>
    /// Applies one loaded record to game state, picked by type name. Each list is read by position,
    /// with element i going to index i+1.
    /// </summary>
    void dataLoadSuccess(string type, ParseObject obj){
        switch(type){
            case "UserData":
            {
                // setUserData returns early while this is true, so no UserData save is built from
                // partly applied values.
                isSaveIng_UserData = true;

                string name = obj.Get<string>("UserData_Name");
                // An empty name counts as no profile: the flag is lifted before the break, so later
                // UserData saves go through.
                if(name != null && name.Length > 0){
                    MonoSingleton<jUserData>.inst.setName(name);
                    MonoSingleton<jStartManager>.inst.setStartButton(true);
                    MonoSingleton<jStartManager>.inst.showButtons();
                    if(loginType == LoginType.Type_Guest){
                        MonoSingleton<jStartManager>.inst.object_LoginButton.SetActive(true);
                    }
                }else{
                    MonoSingleton<jStartManager>.inst.setStartButton(false);
                    MonoSingleton<jStartManager>.inst.showButtons();
                    isSaveIng_UserData = false;
                    break;
                }

                // Any profile with a name is marked as having shown the tutorial.
                MonoSingleton<jUserData>.inst.setShownTutorial(true);

                float distance = obj.Get<float>("UserData_Distance");
                MonoSingleton<jUserData>.inst.setDistance(distance);

                int distanceLevel = obj.Get<int>("UserData_DistanceLevel");
                MonoSingleton<jUserData>.inst.setLevel(distanceLevel);

                int level_Fishery = obj.Get<int>("UserData_Level_Fishery");
                MonoSingleton<jUserData>.inst.setFisheryLevel(level_Fishery);

                int level_Fishboat = obj.Get<int>("UserData_Level_Fishboat");
                MonoSingleton<jUserData>.inst.setFishBoatLevel(level_Fishboat);

                Debug.LogError("UserData_Level_SpecialFisherman");
                // The stored value is the highest set index, so every index from 1 up to it is
                // set. For example, 3 makes calls with 1, 2 and 3.
                int level_SpecialFisherman = obj.Get<int>("UserData_Level_SpecialFisherman");
                for(int i=0; i<level_SpecialFisherman; i++){
                    MonoSingleton<jUserData>.inst.setSpecialFisherman_New(i+1);
                }

                Debug.LogError("UserData_Level_Fisherman");
                int level_Fisherman = obj.Get<int>("UserData_Level_Fisherman");
                MonoSingleton<jUserData>.inst.setFisherManLevel(level_Fisherman);

                int level_Fishnet = obj.Get<int>("UserData_Level_Fishnet");
                MonoSingleton<jUserData>.inst.setFishNetLevel(level_Fishnet);

                int level_Bait = obj.Get<int>("UserData_Level_Bait");
                MonoSingleton<jUserData>.inst.setBaitLevel(level_Bait);

                Debug.LogError("UserData_Level_Pet");
                // Lists come back as List<object>; Convert.ToInt32 accepts whichever numeric type
                // each element arrived as. Element i becomes PetType i+1, so the list order must
                // match the enum from value 1.
                IList<object> level_Pet = obj.Get<List<object>>("UserData_Level_Pet");
                for(int i=0; i<level_Pet.Count; i++){
                    int value = Convert.ToInt32(level_Pet[i]);
                    jPetManager.setPetLevel(value, (jPetManager.PetType) (i+1) );
                }

                Debug.LogError("UserData_Level_GhostShop");
                IList<object> level_GhostShop = obj.Get<List<object>>("UserData_Level_GhostShop");
                // Ghost shop levels here and values below go to item i+1. setUserData writes
                // GhostShopItem_Index_Max entries of each.
                for(int i=0; i<level_GhostShop.Count; i++){
                    int value = Convert.ToInt32(level_GhostShop[i]);
                    MonoSingleton<jUserData>.inst.setGhostShopItemLevel( value, (i+1), true);
                }

                Debug.LogError("UserData_Level_GhostShopValue");
                IList<object> level_GhostShopValue = obj.Get<List<object>>("UserData_Level_GhostShopValue");
                for(int i=0; i<level_GhostShopValue.Count; i++){
                    int value = Convert.ToInt32(level_GhostShopValue[i]);
                    MonoSingleton<jUserData>.inst.setGhostShopItemValue( value, (i+1), true);
                }

                Debug.LogError("UserData_Level_Fishbowl");
                int level_Fishbowl = obj.Get<int>("UserData_Level_Fishbowl");
                MonoSingleton<jUserData>.inst.setFishBowlLevel(level_Fishbowl);

                Debug.LogError("UserData_Level_Quest");
                IList<object> level_Quest = obj.Get<List<object>>("UserData_Level_Quest");
                for(int i=0; i<level_Quest.Count; i++){
                    int value = Convert.ToInt32(level_Quest[i]);
                    // Quest request i+1 gets element i; three are written on save.
                    jQuestManager.setRequest((i+1), value);
                }

                Debug.LogError("UserData_Level_Puzzle");
                int level_Puzzle = obj.Get<int>("UserData_Level_Puzzle");
                MonoSingleton<jUserData>.inst.setPuzzle(level_Puzzle);

                Debug.LogError("UserData_Gold");
                long gold = obj.Get<long>("UserData_Gold");
                MonoSingleton<jUserData>.inst.setGold(gold);

                int jewel = obj.Get<int>("UserData_Jewel");
                MonoSingleton<jUserData>.inst.setJewel(jewel);

                int blackPearl = obj.Get<int>("UserData_Blackpearl");
                MonoSingleton<jUserData>.inst.setBlackPearl(blackPearl);

                int lottery = obj.Get<int>("UserData_Lottery");
                MonoSingleton<jUserData>.inst.setLottery(lottery);

                IList<object> posion = obj.Get<List<object>>("UserData_Posion");
                for(int i=0; i<posion.Count; i++){
                    int value = Convert.ToInt32(posion[i]);
                    MonoSingleton<jUserData>.inst.setPosion((i+1), value);
                }

                // Each stored monster is added with its count. setShowFishBowl runs only when at
                // least one was stored, so an empty map leaves the fishbowl state unchanged.
                IDictionary<string, object> seaMonster = obj.Get<Dictionary<string, object>>("UserData_Seamonster");
                if(seaMonster.Count > 0){
                    foreach(KeyValuePair<string, object> kv in seaMonster)
                    {
                        int value = Convert.ToInt32(kv.Value);
                        MonoSingleton<jUserData>.inst.addFishbowlMonster(kv.Key, value);
                    }

                    MonoSingleton<jUserData>.inst.setShowFishBowl();
                }

                // Only entries whose value is "1" are applied, with the key parsed as the puzzle
                // number; a key that isn't an integer makes int.Parse throw.
                IDictionary<string, object> rewardPuzzle = obj.Get<Dictionary<string, object>>("UserData_Reward_Puzzle");
                if(rewardPuzzle.Count > 0){
                    foreach(KeyValuePair<string, object> kv in rewardPuzzle)
                    {
                        string value = Convert.ToString(kv.Value);
                        if(value.Equals("1"))
                        {
                            MonoSingleton<jUserData>.inst.setPuzzleRewardState(int.Parse(kv.Key));
                        }
                    }
                }

                // Stored coupon entries are turned into strings and handed over only when there is
                // at least one, so an empty list leaves the coupon state untouched.
                List<object> rewardCoupon = obj.Get<List<object>>("UserData_Reward_Coupon");
                if(rewardCoupon.Count > 0){
                    List<string> data = new List<string>();
                    for(int i=0; i<rewardCoupon.Count; i++)
                    {
                        string value = Convert.ToString(rewardCoupon[i]);
                        data.Add(value);
                    }
                    MonoSingleton<jCouponQuizManager>.inst.setUsedCouponQuiz(data);
                }

                int userData_ResetCount = obj.Get<int>("UserData_ResetCount");
                MonoSingleton<jUserData>.inst.setResetCount(userData_ResetCount);

                // Masters item i+1 gets level element i here and value element i below;
                // setUserData writes seven of each.
                IList<object> mastersItem_Level = obj.Get<List<object>>("UserData_MastersItem_Level");
                for(int i=0; i<mastersItem_Level.Count; i++){
                    int value = Convert.ToInt32(mastersItem_Level[i]);
                    MonoSingleton<jUserData>.inst.setMastersItemLevel(value, (i+1));
                }

                IList<object> mastersItem_Value = obj.Get<List<object>>("UserData_MastersItem_Value");
                for(int i=0; i<mastersItem_Value.Count; i++){
                    int value = Convert.ToInt32(mastersItem_Value[i]);
                    MonoSingleton<jUserData>.inst.setMastersItemValue(value, (i+1));
                }

                // Reached only if every step above completed; if one throws, the flag stays true
                // and setUserData keeps returning early.
                isSaveIng_UserData = false;
            }
            break;
            case "FishData":
            {
                isSaveIng_FishData = true;

                IList<object> fishCount = obj.Get<List<object>>("FishCountList");
                // Bounded by both lengths, so a stored list longer or shorter than the local array
                // never indexes past either. With 50 stored and 40 local, fish 1 to 40 are set;
                // fish ids are 1-based.
                for(int i=0; i<Mathf.Min(fishCount.Count, jUserData_Fish.fishCount.Length); i++){
                    int value = Convert.ToInt32(fishCount[i]);
                    jUserData_Fish.setFish(i+1, value);
                }

                // Runs once, after every count has been set.
                jUserData_Fish.saveFish();

                isSaveIng_FishData = false;
            }
            break;
            case "MaterialData":
            {
                isSaveIng_MaterialData = true;

                IList<object> materialCount = obj.Get<List<object>>("MaterialCountList");
                // Uses the same bounds as fish: the smaller of the stored count and the local
                // array length, with material ids 1-based.
                for(int i=0; i<Mathf.Min(materialCount.Count, jUserData_Material.materialCount.Length); i++){
                    int value = Convert.ToInt32(materialCount[i]);
                    jUserData_Material.setMaterial(i+1, value);
                }

                jUserData_Material.saveMaterial();

                isSaveIng_MaterialData = false;
            }
            break;
        }
    }

    /// <summary>
    /// Returns Type_None when no type was ever stored; otherwise the stored int is cast back to the
    /// enum.
    /// </summary>
    public LoginType getLoginType(){
        LoginType nLogin = LoginType.Type_None;
        if( SecurityPlayerPrefs.HasKey(LOGINDATA_TYPE) ){
            nLogin = (LoginType)SecurityPlayerPrefs.GetInt(LOGINDATA_TYPE, 0);
        }

        return nLogin;
    }

    /// <summary>
    /// Returns an empty string when no id is stored.
    /// </summary>
    public string getLoginID(){
        string nLoginID = string.Empty;
        if( SecurityPlayerPrefs.HasKey(LOGINDATA_ID) ){
            nLoginID = SecurityPlayerPrefs.GetString(LOGINDATA_ID, string.Empty);
        }

        return nLoginID;
    }

    /// <summary>
    /// Resumes a stored login at start-up. It returns true only when an id is stored, its type
    /// isn't Type_None and a local name exists. It then re-activates the platform session and
    /// creates BecomeParseServer's data objects, but starts no loads.
    /// </summary>
    public bool checkLoginState()
    {
        // Checks the id key while getLoginType reads the type key; loginSuccess and
        // loginFromGuest_Write write both together.
        if( SecurityPlayerPrefs.HasKey(LOGINDATA_ID) ){
            loginType = getLoginType();
            loginID = getLoginID();

            if( loginType == LoginType.Type_None ){
                return false;
            }

            if( !MonoSingleton<jUserData>.inst.isExistName() ){
                return false;
            }

            if(loginType == LoginType.Type_GPG){
                GooglePlayGames.PlayGamesPlatform.Activate();
                if(!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()){
                    // The result of this authentication is ignored, and the method returns true
                    // either way.
                    Social.localUser.Authenticate((bool success) => {});
                }
            }else if(loginType == LoginType.Type_GameCenter){
                if(!GameCenterManager.IsInitialized){
                    GameCenterManager.Init();
                }
            }

            BecomeParseServer.Instance.CreateDataObjects();
            return true;
        }

        return false;
    }

    public void login(LoginType type){
        // newLoginType holds the requested account until its sign-in succeeds, and so
        // loginFromGuest_Write can switch to it after a guest session.
        newLoginType = type;

        // Type_None matches no case, so only newLoginType changes.
        switch(type){
            case LoginType.Type_GPG:
                loginGPG();
                break;
            case LoginType.Type_GameCenter:
                loginGameCenter();
                break;
            case LoginType.Type_FaceBook:
                loginFB();
                break;
            case LoginType.Type_Guest:
                loginGuest();
                break;
        }
    }

    /// <summary>
    /// On success, loginID and newLoginID both take the platform id and loginType becomes the
    /// requested type. A failure only logs and shows a toast, leaving the account unchanged.
    /// </summary>
    void loginGPG(){
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => {
            if(success){
                loginID = Social.localUser.id;
                newLoginID = Social.localUser.id;
                loginType = newLoginType;

                // During a guest session the new account's data is not loaded here.
                // LoginSuccessEvent's listener can instead call loginFromGuest_Load to load it, or
                // loginFromGuest_Write to save the current progress under it.
                if(jUserDefine.isGuestLogin){
                    loginSuccessAndSaveData();
                }else{
                    loginSuccess();
                }
            }else{
                Debug.LogError("Player auth failed");
                AndroidToast.ShowToastNotification("Player auth failed");
            }
        });
    }

    void loginGameCenter(){
        // Subscribed before Init so the result is not missed; OnGameCenterAuth unsubscribes itself
        // so repeated logins don't stack handlers.
        GameCenterManager.OnAuthFinished += OnGameCenterAuth;
        GameCenterManager.Init();
    }

    void loginFB(){
        // Already signed in, so authentication is skipped and the user data is requested straight
        // away; the result reaches OnLoadedData.
        if(SA_Singleton<SPFacebook>.Instance.IsLoggedIn){
            SA_Singleton<SPFacebook>.Instance.LoadUserData();
        }else{
            SPFacebook.OnAuthCompleteAction += OnFacebookAuth;
            SA_Singleton<SPFacebook>.Instance.Login();
        }
    }

    /// <summary>
    /// Uses the device id and calls loginSuccess directly, without the guest-session branch that
    /// the platform logins take.
    /// </summary>
    void loginGuest(){
        loginID = SystemInfo.deviceUniqueIdentifier;
        loginType = newLoginType;
        loginSuccess();
    }

    /// <summary>
    /// OnLoadedData receives Facebook user data only while this component is enabled.
    /// </summary>
    void OnEnable() {
        SPFacebook.OnUserDataRequestCompleteAction += OnLoadedData;
    }

    void OnDisable() {
        SPFacebook.OnUserDataRequestCompleteAction -= OnLoadedData;
    }

    /// <summary>
    /// A failed result changes nothing and shows no message.
    /// </summary>
    void OnGameCenterAuth(ISN_Result res) {
        GameCenterManager.OnAuthFinished -= OnGameCenterAuth;
        Debug.LogError("OnGameCenterAuth");
        if(res.IsSucceeded){
            loginID = GameCenterManager.Player.Id;
            newLoginID = GameCenterManager.Player.Id;
            loginType = newLoginType;

            if(jUserDefine.isGuestLogin){
                loginSuccessAndSaveData();
            }else{
                loginSuccess();
            }
        }
    }

    /// <summary>
    /// Decides by IsLoggedIn rather than res.IsSucceeded: when logged in it requests the user data,
    /// otherwise it logs out.
    /// </summary>
    void OnFacebookAuth(FB_Result res) {
        SPFacebook.OnAuthCompleteAction -= OnFacebookAuth;
        Debug.Log("OnFacebookAuth : " + res.IsSucceeded);

        if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
            SA_Singleton<SPFacebook>.Instance.LoadUserData();
        } else {
            SA_Singleton<SPFacebook>.Instance.Logout();
        }
    }

    /// <summary>
    /// Takes the Facebook user id without checking res, then follows the same two branches as the
    /// other platforms.
    /// </summary>
    void OnLoadedData(FB_Result res) {
        loginID = SA_Singleton<SPFacebook>.instance.userInfo.Id;
        newLoginID = SA_Singleton<SPFacebook>.instance.userInfo.Id;
        loginType = newLoginType;

        if(jUserDefine.isGuestLogin){
            loginSuccessAndSaveData();
        }else{
            loginSuccess();
        }
    }
    
    /// <summary>
    /// Persists the active account, then starts all three loads under one user id; for example,
    /// Type_FaceBook with id abc gives Type_FaceBookabc. Results come back through the handlers set
    /// in Start. The login buttons are hidden at once, before any result arrives.
    /// </summary>
    void loginSuccess(){
        SecurityPlayerPrefs.SetString(LOGINDATA_ID, loginID);
        SecurityPlayerPrefs.SetInt(LOGINDATA_TYPE, (int)loginType);

        string userID = string.Format("{0}{1}", loginType.ToString(), loginID);
        Debug.LogError("Login Success, userID : " + userID);

        BecomeParseServer.Instance.LoadData(new UserData(), "UserID", userID);
        BecomeParseServer.Instance.LoadData(new FishData(), "UserID", userID);
        BecomeParseServer.Instance.LoadData(new MaterialData(), "UserID", userID);

        MonoSingleton<jStartManager>.inst.hideLoginButtons();
    }

    /// <summary>
    /// Writes nothing to SecurityPlayerPrefs; that happens later, in loginSuccess through
    /// loginFromGuest_Load or in loginFromGuest_Write.
    /// </summary>
    void loginSuccessAndSaveData(){
        string userID = string.Format("{0}{1}", loginType.ToString(), loginID);
        LoginSuccessEvent(userID);
    }

    public void loginFromGuest_Load(){
        loginSuccess();
    }

    /// <summary>
    /// Makes the new account active and saves the current game state under it, instead of loading
    /// that account's records.
    /// </summary>
    public void loginFromGuest_Write(){
        Debug.Log("loginFromGuest_Write");
        loginID = newLoginID;
        loginType = newLoginType;
        
        SecurityPlayerPrefs.SetString(LOGINDATA_ID, loginID);
        SecurityPlayerPrefs.SetInt(LOGINDATA_TYPE, (int)loginType);

        setUserData();
        setFishData();
        setMaterialData();
    }

    /// <summary>
    /// Builds a full snapshot of the profile from the game singletons and saves it. It is skipped
    /// while UserData is being applied from a load, and when no account is active.
    /// </summary>
    public void setUserData(){
        Debug.Log("setUserData : " + loginID);
        Debug.Log("setUserData : " + loginType);

        if(isSaveIng_UserData){
            return;
        }
        if( loginType == LoginType.Type_None ){
            return;
        }

        UserData data = new UserData();

        string userID = string.Format("{0}{1}", loginType.ToString(), loginID);
        data.UserID = userID;

        // Keeps the highest set index: flags {true, false, true} give 3, and all false gives 0.
        int level_SpecialFisherman = 0;
        bool[] specialFisherman = MonoSingleton<jUserData>.inst.getSpecialFisherman_All();
        for(int i=0; i<jUserData.SpecialFisherMan_Count; i++){
            if(specialFisherman[i]){
                level_SpecialFisherman = i+1;
            }
        }

        IList<int> level_Pet = new List<int>();
        for(int i=0; i<jPetManager.PetData_Count; i++){
            level_Pet.Add( jPetManager.getPetLevel(((jPetManager.PetType) (i+1))) );
        }

        IList<int> level_GhostShop = new List<int>();
        for(int i=0; i<jUserData.GhostShopItem_Index_Max; i++){
            level_GhostShop.Add( MonoSingleton<jUserData>.inst.getGhostShopItemLevel(i+1) );
        }

        IList<int> level_GhostShopValue = new List<int>();
        for(int i=0; i<jUserData.GhostShopItem_Index_Max; i++){
            level_GhostShopValue.Add( MonoSingleton<jUserData>.inst.getGhostShopItemValue(i+1) );
        }

        // The quest, potion, puzzle and masters item lists below have fixed sizes of 3, 4, 5 and
        // 7, and element i stands for index i+1.
        IList<int> level_Quest = new List<int>();
        level_Quest.Add( jQuestManager.getRequest(1) );
        level_Quest.Add( jQuestManager.getRequest(2) );
        level_Quest.Add( jQuestManager.getRequest(3) );

        IList<int> posion = new List<int>();
        for(int i=0; i<4; i++){
            posion.Add( MonoSingleton<jUserData>.inst.getPosionCount(i+1) );
        }

        // Entries are copied into a new dictionary rather than storing the live one.
        IDictionary<string, int> seaMonster = new Dictionary<string, int>();
        Dictionary<string, int> fishbowl = MonoSingleton<jUserData>.inst.getFishBowlMonster();
        foreach(KeyValuePair<string, int> kv in fishbowl){
            Debug.Log("monster : " + kv.Key);

            seaMonster.Add(kv.Key, kv.Value);
        }

        IDictionary<string, string> rewardPuzzle = new Dictionary<string, string>(); 
        // Every puzzle from 1 to 5 gets a key, "1" when its reward state is true and "0"
        // otherwise; loading applies only the "1" entries.
        for(int i=0; i<5; i++){
            if( MonoSingleton<jUserData>.inst.getPuzzleRewardState((i+1)) ){
                rewardPuzzle.Add((i+1).ToString(), "1");
            }else{
                rewardPuzzle.Add((i+1).ToString(), "0");
            }
        }

        int max = 7;
        IList<int> mastersItem_Level = new List<int>();
        IList<int> mastersItem_Value = new List<int>();
        for(int i=0; i<max; i++){
            mastersItem_Level.Add(MonoSingleton<jUserData>.inst.getMastersItemLevel(i+1));

            mastersItem_Value.Add(MonoSingleton<jUserData>.inst.getMastersItemValue(i+1));
        }

        data.UserData_Name = MonoSingleton<jUserData>.inst.getName();
        data.UserData_Distance = MonoSingleton<jUserData>.inst.getDistance();
        data.UserData_DistanceLevel = MonoSingleton<jUserData>.inst.getLevel();
        data.UserData_Level_Fishery = MonoSingleton<jUserData>.inst.getFisheryLevel();
        data.UserData_Level_Fishboat = MonoSingleton<jUserData>.inst.getFishBoatLevel();
        data.UserData_Level_SpecialFisherman = level_SpecialFisherman;
        data.UserData_Level_Fisherman = MonoSingleton<jUserData>.inst.getFisherManLevel();
        data.UserData_Level_Fishnet = MonoSingleton<jUserData>.inst.getFishNetLevel();
        data.UserData_Level_Bait = MonoSingleton<jUserData>.inst.getBaitLevel();
        data.UserData_Level_Pet = level_Pet;
        data.UserData_Level_GhostShop = level_GhostShop;
        data.UserData_Level_GhostShopValue = level_GhostShopValue;
        data.UserData_Level_Fishbowl = MonoSingleton<jUserData>.inst.getFishBowlLevel();
        data.UserData_Level_Quest = level_Quest;
        data.UserData_Level_Puzzle = MonoSingleton<jUserData>.inst.getPuzzle();
        data.UserData_Gold = MonoSingleton<jUserData>.inst.getGold();
        data.UserData_Jewel = MonoSingleton<jUserData>.inst.getJewel();
        data.UserData_Blackpearl = MonoSingleton<jUserData>.inst.getBlackPearl();
        data.UserData_Lottery = MonoSingleton<jUserData>.inst.getLottery();
        data.UserData_Posion = posion;
        data.UserData_Seamonster = seaMonster;
        data.UserData_Reward_Puzzle = rewardPuzzle;
        data.UserData_Reward_Coupon = MonoSingleton<jCouponQuizManager>.inst.getUsedCouponQuiz();
        data.UserData_ResetCount = MonoSingleton<jUserData>.inst.getResetCount();
        data.UserData_MastersItem_Level = mastersItem_Level;
        data.UserData_MastersItem_Value = mastersItem_Value;

        // The UserID set above is the same string loginSuccess loads by.
        BecomeParseServer.Instance.SaveData(data);
    }

    /// <summary>
    /// Uses the same guards and user id as setUserData. The record carries the name alongside the
    /// counts in local array order, with fish i+1 at position i.
    /// </summary>
    public void setFishData(){
        if(isSaveIng_FishData){
            return;
        }
        if( loginType == LoginType.Type_None ){
            return;
        }

        FishData fishData = new FishData();

        string userID = string.Format("{0}{1}", loginType.ToString(), loginID);
        fishData.UserID = userID;
        fishData.UserData_Name = MonoSingleton<jUserData>.inst.getName();

        IList<int> fishCount = new List<int>();
        foreach(object number in jUserData_Fish.fishCount){
            fishCount.Add( (int)number );
        }
        fishData.FishCountList = fishCount;

        BecomeParseServer.Instance.SaveData(fishData);
    }

    public void setMaterialData(){
        if(isSaveIng_MaterialData){
            return;
        }
        if( loginType == LoginType.Type_None ){
            return;
        }

        MaterialData materialData = new MaterialData();

        string userID = string.Format("{0}{1}", loginType.ToString(), loginID);
        materialData.UserID = userID;
        materialData.UserData_Name = MonoSingleton<jUserData>.inst.getName();

        IList<int> materialCount = new List<int>();
        foreach(object number in jUserData_Material.materialCount){
            materialCount.Add( (int)number );
        }
        materialData.MaterialCountList = materialCount;

        BecomeParseServer.Instance.SaveData(materialData);
    }

    /// <summary>
    /// Looks up the stored object id by T's type name and loads by it only when one was found. Does
    /// nothing when no account is active.
    /// </summary>
    void getData<T>(T objects){
        if( loginType == LoginType.Type_None ){
            return;
        }

        string className = typeof(T).Name;

        string objectId = BecomeParseServer.Instance.GetObjectId(className);
        Debug.Log("objectId : " + objectId);

        if( !string.Empty.Equals(objectId) )
            BecomeParseServer.Instance.LoadData(objects, objectId);
    }
}
