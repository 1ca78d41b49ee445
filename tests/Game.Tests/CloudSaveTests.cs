/*
 * Checks the cloud save end to end. It covers a Facebook login uploading progress, a fresh device
 * being offered the saved game and restoring it, and a save from another device prompting a
 * choice. It also covers signed-out play saving nothing, New Game starting over, and MGDataTool
 * checking its input and editing a device's save. Helpers build the needed Home objects and
 * popups, log in, and wait for answers with Engine.RunUntil. They read the account's save back
 * through LoadGameVersionedBehaviour. The local save version is kept in PlayerPrefs under
 * SyncSaveVersion.
 */
using System.Linq;
using BraroTo;
using BraroTo.Data;
using Facebook.Unity;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CloudSaveTests : Fresh
    {
        const string SaveVersion = "SyncSaveVersion";

        [Fact]
        public void ProgressSavedOnLoginIsRestoredOnAFreshDeviceAndNewGameStartsOver()
        {
            // This progress is made before any login, and the first login uploads it.
            DecodeData.Set(GAMESTATE.GOLD, 12345);
            DecodeData.Set(GAMESTATE.LEVEL, 25);
            Scene();
            Singleton<ItemManager>.Instance.SetSuperWing(2, 1);
            Singleton<ItemManager>.Instance.SetSuperWing(4, 1);
            LogIn();
            Assert.Equal(13345, DecodeData.Get(GAMESTATE.GOLD)); // with the first login's gold
            // The first upload sets the local save version to 1.
            Assert.Equal(1, PlayerPrefs.GetInt(SaveVersion));

            // On the fresh device (logged out, engine reset, PlayerPrefs wiped), only the server
            // still holds the save.
            NewDevice();
            SavedGamePopup offer = Scene();
            LogIn();
            // Logging in finds the cloud save and shows its values in the offer before anything is
            // restored.
            Assert.True(offer.gameObject.activeSelf);
            Assert.Equal("13345", offer.txtGold.text);
            Assert.Equal("25", offer.txtLevel.text);
            Engine.Tick();
            offer.btnRestore.onClick.Invoke();

            Assert.Equal(13345, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(25, DecodeData.Get(GAMESTATE.LEVEL));
            // Super wings 2 and 4 were set and 3 was not, so the restored values for 2, 3 and 4
            // read 1, 0, 1.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { 2, 3, 4 }.Select(Singleton<ItemManager>.Instance.GetSuperWing));
            Assert.Equal(1, PlayerPrefs.GetInt(SaveVersion));
            // After restoring, a confirm dialog shows and the app asks to quit about 5 s later.
            Assert.True(DialogConfirm.Instance.gameObject.activeSelf);
            Engine.RunFor(5.1f);
            Assert.True(Application.quitRequested);

            DialogNewGame dialog = NewGameDialog();
            dialog.ButtonNewGame.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => !dialog.gameObject.activeSelf, 5));

            // New Game resets gold to 0 both locally and in the cloud, empties goldDC and raises
            // the version to 2.
            Assert.Equal(0, DecodeData.Get(GAMESTATE.GOLD));
            Assert.Equal(2, PlayerPrefs.GetInt(SaveVersion));
            Assert.Equal(0, Cloud().gold);
            Assert.True(string.IsNullOrEmpty(Cloud().goldDC));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AStaleSaveOffersTheNewerOneAndNothingIsSavedSignedOut()
        {
            DecodeData.Set(GAMESTATE.GOLD, 500);
            SavedGamePopup offer = Scene();
            LogIn();
            // A copy of the cloud save with 9000 gold is stored as if from another device.
            SyncData other = Cloud();
            other.goldDC = "9000";
            SaveFromAnotherDevice(other, 1);

            // Saving now meets the other device's save, so the offer shows its 9000 gold.
            Singleton<SyncGameManager>.Instance.SaveBatchData();
            Engine.RunFrames(3);
            Assert.True(offer.gameObject.activeSelf);
            Assert.Equal("9000", offer.txtGold.text);
            // Cancel keeps this device's progress: it is written to the cloud at version 3 with
            // 1500 gold, the 500 plus the 1000 from the first login.
            offer.btnCancel.onClick.Invoke();
            Engine.RunFrames(3);
            Assert.Equal(3, PlayerPrefs.GetInt(SaveVersion));
            Assert.Equal("1500", Cloud().goldDC);

            // Once logged out, saving neither sets the version key nor changes the cloud gold.
            SingletonGame<FBManager>.Instance.Logout();
            DecodeData.Set(GAMESTATE.GOLD, 7000);
            Singleton<SyncGameManager>.Instance.SaveBatchData();
            Engine.RunFrames(3);
            Assert.False(FB.IsLoggedIn);
            Assert.False(PlayerPrefs.HasKey(SaveVersion));
            Assert.Equal("1500", Cloud().goldDC);

            // New Game while signed out resets only local gold and quits; the cloud keeps 1500.
            NewGameDialog().ButtonNewGame.onClick.Invoke();
            Assert.Equal(0, DecodeData.Get(GAMESTATE.GOLD));
            Assert.True(Application.quitRequested);
            Assert.Equal("1500", Cloud().goldDC);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DataToolFindsADevicesSaveAndChangesIt()
        {
            Scene();
            LogIn();
            NewDevice();
            MGDataTool tool = DataTool();
            // The tool finds the save by this device's id, uploaded by the login before NewDevice.
            tool.ifDeviceID.text = SystemInfo.deviceUniqueIdentifier;
            tool.dAccountType.value = (int)AccountType.Facebook;
            tool.ifGold.text = "50000";
            tool.ifLevelUnlock.text = "30";
            tool.ifVIP.text = "3";
            // Guns 2 and 4 end up as "1" at zero-based indices 1 and 3 of spaceShipDC.
            tool.ifGunUnlocks.text = "2, 4";

            tool.OnClickChangeData();
            Assert.True(Engine.RunUntil(() => tool.status.text.EndsWith("Update data success"), 5));

            SyncData cloud = Cloud();
            // VIP 3 is stored together with vipPointDC 5, a value the tool works out itself.
            Assert.Equal(new[] { "50000", "30", "3", "5" }, new[] { cloud.goldDC, cloud.LevelDC, cloud.vipDC, cloud.vipPointDC });
            Assert.Equal("1", cloud.spaceShipDC[1]);
            Assert.Equal("1", cloud.spaceShipDC[3]);
            Assert.Contains("Found " + FB.TestUsers.Me.id, tool.status.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DataToolRefusesWrongInputAndUnknownDevices()
        {
            MGDataTool tool = DataTool();
            // Each click stops at the first bad input, and the end of the status text names it:
            // empty device id first, then account type, then VIP, level, gun and skin values.
            tool.OnClickChangeData();
            Assert.EndsWith("DeviceID không được để trống", tool.status.text);

            tool.ifDeviceID.text = "device-unknown";
            tool.OnClickChangeData();
            Assert.EndsWith("Chưa chọn AccountType", tool.status.text);

            tool.dAccountType.value = (int)AccountType.Google;
            // VIP 13 and VIP 0 are both refused; 12 then passes.
            foreach (string vip in new[] { "13", "0" })
            {
                tool.ifVIP.text = vip;
                tool.OnClickChangeData();
                Assert.EndsWith("VIP nhập sai", tool.status.text);
            }
            tool.ifVIP.text = "12";
            // One level past SyncDataUtil.MAX_LEVEL is refused.
            tool.ifLevelUnlock.text = (SyncDataUtil.MAX_LEVEL + 1).ToString();
            tool.OnClickChangeData();
            Assert.EndsWith("Level Unlock bị vượt quá level max", tool.status.text);
            tool.ifLevelUnlock.text = "";
            // Gun 3 passes and 11 is refused; the message names the bad value, as it does for skin
            // 14 below while 42 passes.
            tool.ifGunUnlocks.text = "3,11";
            tool.OnClickChangeData();
            Assert.EndsWith("Giá trị sai : 11", tool.status.text);
            tool.ifGunUnlocks.text = "";
            tool.ifSkin.text = "42,14";
            tool.OnClickChangeData();
            Assert.EndsWith("Skin sai : 14", tool.status.text);
            tool.ifSkin.text = "";

            // With every field valid, the unknown device has no account on the server; a Facebook
            // id lets the update go through.
            tool.OnClickChangeData();
            Assert.True(Engine.RunUntil(() => tool.status.text.EndsWith("Can't found any account id for this device id"), 5));
            tool.ifFacebooID.text = "100000000000009";
            tool.OnClickChangeData();
            Assert.True(Engine.RunUntil(() => tool.status.text.EndsWith("Update data success"), 5));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>The data tool scene: the tool with its input fields, dropdowns and status text.</summary>
        static MGDataTool DataTool()
        {
            GameObject go = new GameObject("MGDataTool");
            // The object stays inactive while its fields are filled, so the tool's start-up code
            // finds them set.
            go.SetActive(false);
            MGDataTool tool = go.AddComponent<MGDataTool>();
            // Every public field gets an object: a GameObject field a new object, a GameObject
            // array one Page, and any other field a new component of its own type.
            foreach (System.Reflection.FieldInfo field in typeof(MGDataTool).GetFields())
            {
                if (field.FieldType == typeof(GameObject)) field.SetValue(tool, new GameObject(field.Name));
                else if (field.FieldType == typeof(GameObject[])) field.SetValue(tool, new[] { new GameObject("Page") });
                else field.SetValue(tool, new GameObject(field.Name).AddComponent(field.FieldType));
            }
            go.SetActive(true);
            return tool;
        }

        static DialogNewGame NewGameDialog()
        {
            DialogNewGame dialog = Popup<DialogNewGame>();
            dialog.ButtonCancel = Child<Button>(dialog);
            dialog.ButtonNewGame = Child<Button>(dialog);
            // Show opens the dialog, and the Tick lets it become active before it is returned.
            dialog.Show();
            Engine.Tick();
            return dialog;
        }

        static void SaveFromAnotherDevice(SyncData data, int version)
        {
            bool? accepted = null;
            // The save carries the test user's id, the given version and the data as JSON.
            SavedDataVersioned save = new SavedDataVersioned { id = FB.TestUsers.Me.id, data = JsonWriter.Serialize(data), version = version };
            new GameObject("Save").AddComponent<SaveGameVersionedBehaviour>()
                .SaveData(BraroTo.Data.DeviceType.Android, save, (ok, taken, saved, newVersion) => accepted = taken);
            Assert.True(Engine.RunUntil(() => accepted != null, 5));
            Assert.True(accepted);
        }

        static void NewDevice()
        {
            // The logout happens before Engine.Reset and the PlayerPrefs wipe.
            FB.LogOut();
            Engine.Reset();
            PlayerPrefs.DeleteAll();
        }

        static void LogIn()
        {
            bool? answered = null;
            SingletonGame<FBManager>.Instance.OnLoginClick(ok => answered = ok);
            // The helper waits up to 5 s for the login answer, then three more frames for the
            // saving that follows login.
            Assert.True(Engine.RunUntil(() => answered != null, 5));
            Engine.RunFrames(3);
        }

        /// <summary>The save of the test user's account on the server, as the data tool reads it.</summary>
        static SyncData Cloud()
        {
            string saved = null;
            // The helper loads the test user's save from the server and waits up to 5 s for its
            // JSON.
            new GameObject("Load").AddComponent<LoadGameVersionedBehaviour>()
                .LoadGame(BraroTo.Data.DeviceType.Android, FB.TestUsers.Me.id, 0, (ok, data, version) => saved = data);
            Assert.True(Engine.RunUntil(() => saved != null, 5));
            return JsonReader.Deserialize<SyncData>(saved);
        }

        /// <summary>The persistent objects and popups of Home that the cloud save goes through; answers the saved-game popup.</summary>
        static SavedGamePopup Scene()
        {
            // Reading the instances creates the localization and sync managers; the Tick lets them
            // start before the popups are built.
            _ = TSingleton<Localization.LocalizationManager>.Instance;
            new GameObject("SoundManager").AddComponent<SoundManager>();
            _ = Singleton<SyncGameManager>.Instance;
            Engine.Tick();

            // Each popup is created inactive and given the texts and buttons its code uses.
            DialogConfirm confirm = Popup<DialogConfirm>();
            confirm.txtMessage = Child<Text>(confirm);
            confirm.txtOk = Child<Text>(confirm);
            confirm.btnOk = Child<Button>(confirm);
            confirm.btnClose = Child<Button>(confirm);
            SavedGamePopup offer = Popup<SavedGamePopup>();
            offer.txtLevel = Child<Text>(offer);
            offer.txtGold = Child<Text>(offer);
            offer.txtCrystal = Child<Text>(offer);
            offer.txtVip = Child<Text>(offer);
            offer.btnRestore = Child<Button>(offer);
            offer.btnCancel = Child<Button>(offer);
            return offer;
        }

        static T Popup<T>() where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            // The object is inactive, so the component stays asleep until it is shown.
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        static T Child<T>(Component parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            // The child is parented under the popup, so it shows and hides with it.
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }
    }
}
