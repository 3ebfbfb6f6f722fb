/// <summary>
/// 試合中の選手の状態(体力、評価、前半の能力値)を後半や再開のために控えておくデータ.
/// Team.GetPlayerGameBackUpDataList が作り、FieldPlayer/GoalKeeper.SetBackupData が戻す.
/// </summary>
public class PlayerGameBackUpData
{
    /// <summary>
    /// Identify which footballer the snapshot belongs to. All three IDs are copied as they are,
    /// whichever one the player actually uses.
    /// </summary>
    public long m_OwnedFootballerID;
    public int m_PcFootballerID;
    public int m_NpcFootballerID;
    public int mMemberID;
    /// <summary>
    /// A value taken when the backup is made, so later energy changes on the player are not
    /// reflected here.
    /// </summary>
    public float mEnergy;
    /// <summary>
    /// Assigned directly from the player, with no copy made here.
    /// </summary>
    public PlayerEvaluationLog m_EvaluationLog;

    // フィールドプレイヤーの前半の能力値
    public int mShotPowerFirstHalf;
    public int mShotAccuracyFirstHalf;
    public int mHeaderFirstHalf;
    public int mAgilityFirstHalf;
    public int mAssistFirstHalf;
    public int mVisionFirstHalf;
    public int mControlFirstHalf;
    public int mDefenseFirstHalf;
    public int mTackleFirstHalf;
    public int mSpeedFirstHalf;
    public int mToughnessFirstHalf;
    public int mStaminaFirstHalf;
    public int mShotBonusFirstHalf;
    public int mShotAccuracyBonusFirstHalf;
    public int mHeaderBonusFirstHalf;
    public int mAgilityBonusFirstHalf;
    public int mAssistBonusFirstHalf;
    public int mVisionBonusFirstHalf;
    public int mControlBonusFirstHalf;
    public int mDefenseBonusFirstHalf;
    public int mTackleBonusFirstHalf;
    public int mSpeedBonusFirstHalf;
    public int mToughnessBonusFirstHalf;
    public int mStaminaBonusFirstHalf;

    // キーパーの前半の能力値
    public int mJumpFirstHalf;
    public int mSavingFirstHalf;
    public int mPositioningFisrtHalf;
    public int mReactionFisrtHalf;
    public int mCoarchingFisrtHalf;
    public int mJumpBonusFirstHalf;
    public int mSavingBonusFirstHalf;
    public int mPositioningBonusFisrtHalf;
    public int mReactionBonusFisrtHalf;
    public int mCoarchingBonusFisrtHalf;

    /// <summary>
    /// Copies the identity, energy and log common to all players, and player must not be null. Both
    /// typed constructors chain here first.
    /// </summary>
    public PlayerGameBackUpData(Player player)
    {
        m_OwnedFootballerID = player.m_OwnedFootballerID;
        m_PcFootballerID = player.m_PcFootballerID;
        m_NpcFootballerID = player.m_NpcFootballerID;
        mMemberID = player.mMemberID;
        mEnergy = player.mEnergy;
        m_EvaluationLog = player.m_EvaluationLog;
    }

    /// <summary>
    /// The cast selects the Player overload; without it this constructor would chain to itself. It
    /// then copies each first-half value and its bonus.
    /// </summary>
    public PlayerGameBackUpData(FieldPlayer player) : this((Player)player)
    {
        mShotPowerFirstHalf = player.mShotPowerFirstHalf;
        mShotAccuracyFirstHalf = player.mShotAccuracyFirstHalf;
        mHeaderFirstHalf = player.mHeaderFirstHalf;
        mAgilityFirstHalf = player.mAgilityFirstHalf;
        mAssistFirstHalf = player.mAssistFirstHalf;
        mVisionFirstHalf = player.mVisionFirstHalf;
        mControlFirstHalf = player.mControlFirstHalf;
        mDefenseFirstHalf = player.mDefenseFirstHalf;
        mTackleFirstHalf = player.mTackleFirstHalf;
        mSpeedFirstHalf = player.mSpeedFirstHalf;
        mToughnessFirstHalf = player.mToughnessFirstHalf;
        mStaminaFirstHalf = player.mStaminaFirstHalf;
        mShotBonusFirstHalf = player.mShotBonusFirstHalf;
        mShotAccuracyBonusFirstHalf = player.mShotAccuracyBonusFirstHalf;
        mHeaderBonusFirstHalf = player.mHeaderBonusFirstHalf;
        mAgilityBonusFirstHalf = player.mAgilityBonusFirstHalf;
        mAssistBonusFirstHalf = player.mAssistBonusFirstHalf;
        mVisionBonusFirstHalf = player.mVisionBonusFirstHalf;
        mControlBonusFirstHalf = player.mControlBonusFirstHalf;
        mDefenseBonusFirstHalf = player.mDefenseBonusFirstHalf;
        mTackleBonusFirstHalf = player.mTackleBonusFirstHalf;
        mSpeedBonusFirstHalf = player.mSpeedBonusFirstHalf;
        mToughnessBonusFirstHalf = player.mToughnessBonusFirstHalf;
        mStaminaBonusFirstHalf = player.mStaminaBonusFirstHalf;
    }

    /// <summary>
    /// Keepers also use the field-player toughness pair, so mToughnessFirstHalf and
    /// mToughnessBonusFirstHalf hold keeper values when the backup came from a GoalKeeper. For
    /// example, a keeper's backup has its jump values set but mShotPowerFirstHalf left at 0.
    /// </summary>
    public PlayerGameBackUpData(GoalKeeper keeper) : this((Player)keeper)
    {
        mJumpFirstHalf = keeper.mJumpFirstHalf;
        mSavingFirstHalf = keeper.mSavingFirstHalf;
        mToughnessFirstHalf = keeper.mToughnessFirstHalf;
        mPositioningFisrtHalf = keeper.mPositioningFisrtHalf;
        mReactionFisrtHalf = keeper.mReactionFisrtHalf;
        mCoarchingFisrtHalf = keeper.mCoarchingFisrtHalf;
        mJumpBonusFirstHalf = keeper.mJumpBonusFirstHalf;
        mSavingBonusFirstHalf = keeper.mSavingBonusFirstHalf;
        mToughnessBonusFirstHalf = keeper.mToughnessBonusFirstHalf;
        mPositioningBonusFisrtHalf = keeper.mPositioningBonusFisrtHalf;
        mReactionBonusFisrtHalf = keeper.mReactionBonusFisrtHalf;
        mCoarchingBonusFisrtHalf = keeper.mCoarchingBonusFisrtHalf;
    }
}
