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
        // _guildLv : 그 단계가 쓰는 것(건물, 길드 레벨 보상)이 열리는 길드 레벨, 0 이면 조건 없음
        void RegistStep(eTutorial _step, int _isStage, int _buildId, int _guildLv)
        {
            int index = (int)_step;
            RegistData(630000000 + index, 630000000 + index, index, 0, 1, _guildLv, index, 0, _isStage, 0, _buildId, (_isStage == 1) ? "tutorial" + index : string.Empty);
        }

        public override void RegistryDefaultData()
        {
            RegistStep(eTutorial.battle_move, 1, 0, 0);
            RegistStep(eTutorial.buyBerserker, 0, 0, 0);
            RegistStep(eTutorial.exploreStart, 0, 0, 0);
            RegistStep(eTutorial.battle_auto, 1, 0, 0);
            RegistStep(eTutorial.knightLevelup, 0, 0, 0);
            RegistStep(eTutorial.getTresure, 1, 0, 0);
            RegistStep(eTutorial.equip, 0, 0, 5);           // 길드 5 보상 무장 20006011
            RegistStep(eTutorial.sofa, 0, 8, 3);
            RegistStep(eTutorial.mining, 0, 1, 4);
            RegistStep(eTutorial.weaponUpgrade, 0, 0, 4);   // 길드 2~4 보상과 광산의 재료
            RegistStep(eTutorial.quest, 0, 0, 5);           // 게시판 (건물 12)
            RegistStep(eTutorial.magicStone, 0, 1, 4);
            RegistStep(eTutorial.forge, 0, 0, 6);           // 길드 6 보상 마법석
            RegistStep(eTutorial.woodCut, 0, 2, 7);
            RegistStep(eTutorial.fishing, 0, 3, 8);
            RegistStep(eTutorial.farming, 0, 4, 9);
            RegistStep(eTutorial.pvp, 1, 0, 10);            // 대인전은 길드 10 부터
            RegistStep(eTutorial.potion, 0, 5, 11);
            RegistStep(eTutorial.drink, 0, 0, 22);          // 길드 11, 22 보상 약재 (조합 5:1, 2개)
            RegistStep(eTutorial.shop, 0, 0, 12);           // 재료 상점 (건물 14)
            RegistStep(eTutorial.roullet, 0, 0, 13);        // 룰렛 (건물 15)
            RegistStep(eTutorial.desk, 0, 9, 14);
            RegistStep(eTutorial.scrollUse, 0, 0, 14);      // 길드 14 보상 스크롤
            RegistStep(eTutorial.bread, 1, 0, 15);
            RegistStep(eTutorial.sleep, 0, 7, 16);
            RegistStep(eTutorial.dispatch, 0, 0, 17);       // 파견 (건물 13)
            RegistStep(eTutorial.assembling, 1, 0, 18);
            RegistStep(eTutorial.equipLevelUp, 1, 0, 18);
            RegistStep(eTutorial.land1F_2, 1, 0, 18);
        }
    }
}
