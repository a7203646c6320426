/// <summary>
/// Pairs an image target with the question panels asked for it.
/// </summary>
[System.Serializable]
public class QuizTargets {
    public ImageTargetName m_target;
    public QuestionPanel[] m_questions;
}
