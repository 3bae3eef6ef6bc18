/// <summary>
/// Master data row: a quiz question and its answer.
/// </summary>
public class QuizData
{
	public int no;
	public string question;
	public string answer;
}
