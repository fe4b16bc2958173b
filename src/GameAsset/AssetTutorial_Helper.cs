namespace GameAsset
{
    public class AssetTutorial_Helper : AssetHelper<AssetTutorial>
    {
        public AssetTutorial_Helper() { }

        public bool RegistData(int ID, int _code, int _index, int _con_stageNum, int _action, int _con_guildLv, int _text, int _uiIndex, int _isStage, int _con_chaCount, int _buildId, string _etc)
        {
            AssetTutorial data = new AssetTutorial(ID, _code, _index, _con_stageNum, _action, _con_guildLv, _text, _uiIndex, _isStage, _con_chaCount, _buildId, _etc);
            return Add(ID, _code, _index, data);
        }

        // eTutorial 순서. _isStage 1 : 스테이지 시작 시 완료, _buildId : 진행할 건물 ID
        void RegistStep(eTutorial _step, int _isStage, int _buildId)
        {
            int index = (int)_step;
            RegistData(630000000 + index, 630000000 + index, index, 0, 1, 0, index, 0, _isStage, 0, _buildId, (_isStage == 1) ? "tutorial" + index : string.Empty);
        }

        public override void RegistryDefaultData()
        {
            RegistStep(eTutorial.battle_move, 1, 0);
            RegistStep(eTutorial.buyBerserker, 0, 0);
            RegistStep(eTutorial.exploreStart, 0, 0);
            RegistStep(eTutorial.battle_auto, 1, 0);
            RegistStep(eTutorial.knightLevelup, 0, 0);
            RegistStep(eTutorial.getTresure, 1, 0);
            RegistStep(eTutorial.equip, 0, 0);
            RegistStep(eTutorial.sofa, 0, 8);
            RegistStep(eTutorial.mining, 0, 1);
            RegistStep(eTutorial.weaponUpgrade, 0, 0);
            RegistStep(eTutorial.quest, 0, 0);
            RegistStep(eTutorial.magicStone, 0, 1);
            RegistStep(eTutorial.forge, 0, 0);
            RegistStep(eTutorial.woodCut, 0, 2);
            RegistStep(eTutorial.fishing, 0, 3);
            RegistStep(eTutorial.farming, 0, 4);
            RegistStep(eTutorial.pvp, 1, 0);
            RegistStep(eTutorial.potion, 0, 5);
            RegistStep(eTutorial.drink, 1, 0);
            RegistStep(eTutorial.shop, 0, 0);
            RegistStep(eTutorial.roullet, 0, 0);
            RegistStep(eTutorial.desk, 0, 9);
            RegistStep(eTutorial.scrollUse, 0, 0);
            RegistStep(eTutorial.bread, 1, 0);
            RegistStep(eTutorial.sleep, 0, 7);
            RegistStep(eTutorial.dispatch, 1, 0);
            RegistStep(eTutorial.assembling, 1, 0);
            RegistStep(eTutorial.equipLevelUp, 1, 0);
            RegistStep(eTutorial.land1F_2, 1, 0);
        }
    }
}
