/*
 * Main menu, visible in the MAIN_MENU and SUBSCRIPTION phases. Each Show refreshes the rank name,
 * banner colour, icon, XP text and progress bar from the ranking manager and toggles the shop
 * novelty marker. The play, shop and career buttons only ask the state machine for the next phase.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

namespace Dalmevan.LevelViews {
    public class MainMenuView : View<MainMenuView> {
        public Image m_RankImg;
        public Image m_RankBanner;
        public Slider m_ProgressBar;
        public Text m_XpText;
        public GameObject m_ShopNovelty;
        public Text m_RankNameText;

        private InventoryManager m_Inventory;
        private RankingManager m_RankingManager;

        protected override void Awake() {
            base.Awake();
            m_Inventory = SingletonMB<InventoryManager>.Instance;
            m_RankingManager = SingletonMB<RankingManager>.Instance;

            Debug.Log("MainMenuView_Awake  首页底部按钮");
            
        }

        public void OnPlayButton() {
        
            SingletonMB<FSMManager>.Instance.ChangePhase(GamePhase.GAME);
        }

        public void OnShopButton() {
            SingletonMB<FSMManager>.Instance.ChangePhase(GamePhase.SHOP);
        }

        public void OnCarreerButton() {
            SingletonMB<FSMManager>.Instance.ChangePhase(GamePhase.CARREER);
        }

        protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
            if (_Gamephase == GamePhase.MAIN_MENU || _Gamephase == GamePhase.SUBSCRIPTION)
                Show();
            else
                Hide();
        }

        public override void Show() {
            base.Show();

            RankingInfo rankInfo = m_RankingManager.CurrentRank();
            string name = rankInfo.RankName;
            // A non-zero champion level is appended after a space, so level 2 adds " 2" to the
            // rank name; level 0 leaves the name unchanged.
            if (rankInfo.ChampionLevel != 0)
                name += " " + rankInfo.ChampionLevel;

            m_RankNameText.text = name;

            m_RankBanner.color = rankInfo.RankColor;

            m_RankImg.sprite = rankInfo.SpriteRank;
            // Shows the current XP over the target, for example "120/300".
            m_XpText.text = rankInfo.Xp + "/" + rankInfo.XpToReach;
            m_ProgressBar.value = rankInfo.Progress;

            // The marker is active only while the inventory reports a novelty.
            m_ShopNovelty.SetActive(m_Inventory.ContainsNovelty);
        }
    }
}
