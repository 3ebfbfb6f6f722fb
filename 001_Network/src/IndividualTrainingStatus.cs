/// <summary>
/// Serializable record of individual training stats, all kept as strings.
/// </summary>
[JsonSerializable]
public class IndividualTrainingStatus {

    public string individual_training_games;
    public string earn_point;
    public string combo_count;

}
