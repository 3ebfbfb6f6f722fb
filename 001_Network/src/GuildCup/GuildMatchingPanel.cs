/*
 * Shows one guild cup opponent or user: club details, title, guild membership with three scores,
 * and a team strength line. The three Init overloads all end in the OtherUser overload. The
 * UserData overload copies into a new OtherUser, and the Opponent overload unpacks the opponent's
 * user, team and footballer list. Static label texts are refreshed on every OnEnable, apart from
 * Init, so Init only writes the value texts. The team strength value comes from get_power, which
 * adds up the keeper and field player totals plus the field players' bonus points.
 */
namespace GuildCup {
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ギルド対戦相手情報パネル.
    /// </summary>
    public class GuildMatchingPanel : MonoBehaviour {
        /// <summary>
        /// ギルドイベントシーン.
        /// </summary>
        public GuildEventScene eGuildEvent;

        /// <summary>
        /// エンブレムアイコン.
        /// </summary>
        public RawImage eEmblemImage;

        /// <summary>
        /// クラブ名テキスト.
        /// </summary>
        public Text eClubNameText;

        /// <summary>
        /// チャット名テキスト.
        /// </summary>
        public Text eChatNameText;

        /// <summary>
        /// クラブレベルテキスト.
        /// </summary>
        public Text eClubLevelText;

        /// <summary>
        /// ディビジョンテキスト.
        /// </summary>
        public Text eDivText;

        /// <summary>
        /// 称号テキスト.
        /// </summary>
        public Text eNicknameText;

        /// <summary>
        /// ギルド名テキスト.
        /// </summary>
        public Text eGuildText;

        /// <summary>
        /// チーム能力値テキスト.
        /// </summary>
        public Text eTeamText;

        /// <summary>
        /// 本日のスコアテキスト.
        /// </summary>
        public Text eTodayScoreText;

        /// <summary>
        /// 過去最高スコアテキスト.
        /// </summary>
        public Text eBestScoreText;

        /// <summary>
        /// 総合スコアテキスト.
        /// </summary>
        public Text eTotalScoreText;

        /// <summary>
        /// 称号ラベルテキスト.
        /// </summary>
        public Text eNicknameLabel;

        /// <summary>
        /// 称号コロンテキスト.
        /// </summary>
        public Text eNicknameColon;

        /// <summary>
        /// ギルド名ラベルテキスト.
        /// </summary>
        public Text eGuildLabel;

        /// <summary>
        /// ギルド名コロンテキスト.
        /// </summary>
        public Text eGuildColon;

        /// <summary>
        /// チーム能力値ラベルテキスト.
        /// </summary>
        public Text eTeamLabel;

        /// <summary>
        /// チーム能力値コロンテキスト.
        /// </summary>
        public Text eTeamColon;

        /// <summary>
        /// 本日のスコアラベルテキスト.
        /// </summary>
        public Text eTodayScoreLabel;

        /// <summary>
        /// 本日のスコアコロンテキスト.
        /// </summary>
        public Text eTodayScoreColon;

        /// <summary>
        /// 過去最高スコアラベルテキスト.
        /// </summary>
        public Text eBestScoreLabel;

        /// <summary>
        /// 過去最高スコアコロンテキスト.
        /// </summary>
        public Text eBestScoreColon;

        /// <summary>
        /// 総合スコアラベルテキスト.
        /// </summary>
        public Text eTotalScoreLabel;

        /// <summary>
        /// 総合スコアコロンテキスト.
        /// </summary>
        public Text eTotalScoreColon;

        //*************************************************************************
        /// <summary>
        /// アプリケーション終了時イベント
        /// </summary>
        private void OnApplicationQuit() {
            // Destroys only this component, not its GameObject, when the application quits.
            Destroy(this);
        }

        //*************************************************************************
        /// <summary>
        /// 有効時イベント.
        /// </summary>
        private void OnEnable() {
            // Label texts are rewritten each time the panel becomes active, so they are looked up
            // by key again on every reopening rather than once.
            localize();
        }

        //*************************************************************************
        /// <summary>
        /// データ初期化.
        /// </summary>
        /// <param name="user">ユーザーデータ.</param>
        /// <param name="team">チーム.</param>
        /// <param name="data">選手データ配列.</param>
        /// <param name="rank">順位.</param>
        /// <param name="today">本日の得点.</param>
        /// <param name="max">最高得点.</param>
        /// <param name="total">総合得点.</param>
        public void Init(OtherUser user, TeamData team, OwnedFootballerData[] data, int? rank, int? today, int? max, int? total) {
            // With a null user, every club, title and guild text keeps whatever an earlier Init
            // wrote, and only the team strength line below is updated.
            if(user != null) {
                this.eClubNameText.text = TextDataManager.Change("MSG_GUILDCUP_T_CLUBNAME").Fmt(user.club_name);
                this.eChatNameText.text = TextDataManager.Change("MSG_COMMON_T_CHATNAME").Fmt(user.short_club_name);
                this.eClubLevelText.text = TextDataManager.Change("MSG_COMMON_T_LEVELNUM").Fmt(user.level.ToString());
                this.eDivText.text = TextDataManager.Change("MSG_GUILDCUP_T_DIVISION").Fmt(user.division_id.ToString());

                // The title is cleared first so that a title from an earlier Init does not stay
                // visible when this user's nickname id has no entry.
                this.eNicknameText.text = string.Empty;
                NickNameData nickname = NickNameDataManager.Get(user.nickname_id);
                if(nickname != null) {
                    this.eNicknameText.text = TextDataManager.Change("MSG_GUILDCUP_T_TITLE").Fmt(nickname.text);
                }

                // A guild_id of 0 is handled as "no guild": the emblem, guild name and all three
                // score texts are hidden, and their old text is left in place but unseen.
                if(user.guild_id == 0) {
                    this.eEmblemImage.gameObject.SetActive(false);
                    this.eGuildText.gameObject.SetActive(false);
                    this.eTodayScoreText.gameObject.SetActive(false);
                    this.eBestScoreText.gameObject.SetActive(false);
                    this.eTotalScoreText.gameObject.SetActive(false);
                } else {
                    // The emblem stays hidden unless the emblem item id resolves to item data, so
                    // an unknown id shows no image instead of an old texture.
                    this.eEmblemImage.gameObject.SetActive(false);
                    GuildItemsData emblemData = GuildItemsDataManager.Get(user.guild_emblem_guild_item_id);
                    if(emblemData != null) {
                        this.eEmblemImage.texture = emblemData.LoadImage();
                        this.eEmblemImage.gameObject.SetActive(true);
                    }
                    this.eGuildText.text = TextDataManager.Change("MSG_GUILDCUP_T_UNIONNAME").Fmt(user.guild_name);
                    this.eGuildText.gameObject.SetActive(true);
                    // Null scores are shown as 0, so a member with no result yet reads 0 rather
                    // than blank.
                    this.eTodayScoreText.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT8").Fmt((today ?? 0).ToString());
                    this.eTodayScoreText.gameObject.SetActive(true);
                    this.eBestScoreText.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE5").Fmt((max ?? 0).ToString());
                    this.eBestScoreText.gameObject.SetActive(true);
                    this.eTotalScoreText.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT6").Fmt((total ?? 0).ToString());
                    this.eTotalScoreText.gameObject.SetActive(true);
                }
            }

            int param;
            int bonus;
            // Runs for null user, team or data too; get_power then returns 0 and sets both out
            // values to 0, so the line shows 0, 0 and 0. The out values are only assigned by the
            // call, which C# evaluates before the later param.ToString() and bonus.ToString()
            // arguments.
            this.eTeamText.text = TextDataManager.Change("MSG_GUILDCUP_T_TEAMPOWERVALUE2").Fmt(get_power(team, data, out param, out bonus).ToString(), param.ToString(), bonus.ToString());
        }

        //*************************************************************************
        /// <summary>
        /// データ初期化.
        /// </summary>
        /// <param name="user">ユーザーデータ.</param>
        /// <param name="team">チーム.</param>
        /// <param name="data">選手データ配列.</param>
        /// <param name="rank">順位.</param>
        /// <param name="today">本日の得点.</param>
        /// <param name="max">最高得点.</param>
        /// <param name="total">総合得点.</param>
        public void Init(UserData user, TeamData team, OwnedFootballerData[] data, int? rank, int? today, int? max, int? total) {
            // A null user writes nothing at all, not even the team line, unlike the OtherUser
            // overload.
            if(user != null) {
                OtherUser other_user = new OtherUser();
                if(other_user != null) {
                    other_user.user_id = user.user_id;
                    other_user.division_id = user.division_id;
                    // These nullable fields must hold values: reading .Value on an empty Nullable
                    // throws InvalidOperationException, and the panel is then left partly filled.
                    other_user.emblem_item_id = user.emblem_item_id.Value;
                    other_user.club_name = user.club_name;
                    other_user.short_club_name = user.short_club_name;
                    other_user.level = (int)user.level;
                    other_user.nationality_id = user.nationality_id.Value;
                    other_user.club_phrase_id = user.club_phrase_id.Value;
                    other_user.nickname_id = user.nickname_id.Value;
                    // Uniform items are set to null because the display never reads them.
                    other_user.field_uniform_items = null;
                    other_user.keeper_uniform_items = null;
                    other_user.guild_id = user.guild_id;
                    other_user.guild_name = user.guild_name;
                    other_user.guild_point = user.guild_point;
                    other_user.guild_emblem_guild_item_id = user.guild_emblem_guild_item_id;

                    // The copied record goes through the same display path as a fetched opponent,
                    // so both kinds of data look alike on screen.
                    this.Init(other_user, team, data, rank, today, max, total);
                }
            }
        }

        //*************************************************************************
        /// <summary>
        /// データ初期化.
        /// </summary>
        /// <param name="opponent">対戦相手データ.</param>
        /// <param name="rank">順位.</param>
        /// <param name="today">本日の得点.</param>
        /// <param name="max">最高得点.</param>
        /// <param name="total">総合得点.</param>
        public void Init(Opponent opponent, int? rank, int? today, int? max, int? total) {
            // A null opponent leaves the panel unchanged. The opponent's footballer collection is
            // turned into an array because get_power indexes an array.
            if(opponent != null) {
                this.Init(opponent.other_user, opponent.user_team, opponent.user_footballers.ToArray(), rank, today, max, total);
            }
        }

        //*************************************************************************
        /// <summary>
        /// ローカライズ
        /// </summary>
        private void localize() {
            // Each label and colon pair is given the text of the same key.
            this.eNicknameLabel.text = TextDataManager.Change("MSG_COMMON_T_TITLE");
            this.eNicknameColon.text = TextDataManager.Change("MSG_COMMON_T_TITLE");
            this.eGuildLabel.text = TextDataManager.Change("MSG_COMMON_T_UNIONNAME");
            this.eGuildColon.text = TextDataManager.Change("MSG_COMMON_T_UNIONNAME");
            this.eTeamLabel.text = TextDataManager.Change("MSG_COMMON_T_TEAMPOWERVALUE");
            this.eTeamColon.text = TextDataManager.Change("MSG_COMMON_T_TEAMPOWERVALUE");
            this.eTodayScoreLabel.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT8");
            this.eTodayScoreColon.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT8");
            this.eBestScoreLabel.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE5");
            this.eBestScoreColon.text = TextDataManager.Change("MSG_GUILDCUP_T_BESTSCORE5");
            this.eTotalScoreLabel.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT6");
            this.eTotalScoreColon.text = TextDataManager.Change("MSG_GUILDCUP_T_TOTALPOINT6");
        }

        //*************************************************************************
        /// <summary>
        /// チームパワー取得.
        /// </summary>
        /// <returns>パワー値.</returns>
        /// <param name="team">所属チーム.</param>
        /// <param name="data">選手リスト.</param>
        /// <param name="param">加算値.</param>
        /// <param name="bonus">ボーナス値.</param>
        private int get_power(TeamData team, OwnedFootballerData[] data, out int param, out int bonus) {
            // power always ends up equal to param plus bonus. For example, a keeper total of 50
            // and field players with totals 40 and 30 and bonuses 5 and 3 give param 120, bonus 8
            // and power 128.
            int power = 0;
            int coaching = 0;

            param = 0;
            bonus = 0;

            if(team != null && data != null) {
                // The keeper is searched for first because its coaching value feeds every field
                // player's bonus below. If no footballer matches the keeper id, coaching stays 0
                // and no keeper total is counted.
                for(int i = 0; i < data.Length; i++) {
                    if(team.goalKeeper == data[i].id) {
                        int total = data[i].GetTotal();
                        power += total;
                        param += total;
                        // The coaching value is read from the keeper's dynamic data under its own
                        // field name.
                        coaching = data[i].dynamicData.coarching;
                        break;
                    }
                }

                // Each field slot takes the first footballer with a matching id; a slot with no
                // match adds nothing. The slot index i is passed to the bonus calculation, so the
                // bonus can depend on the position in the lineup.
                for(int i = 0; i < team.fieldPlayers.Length; i++) {
                    for(int k = 0; k < data.Length; k++) {
                        if(team.fieldPlayers[i] == data[k].id) {
                            int total = data[k].GetTotal();
                            power += total;
                            param += total;
                            int value = FieldPlayer.GetBonusTotalPoint(data[k], null, team, i, coaching);
                            power += value;
                            bonus += value;
                            break;
                        }
                    }
                }
            }
            return power;
        }
    }
}
