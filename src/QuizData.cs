/*
 * Parses one line of quiz text: an answer, a tab, then exactly 16 example words separated by
 * slashes. IsClear only validates that shape and AcceptQuiz assumes it, copying the answer and the
 * 16 words, so callers check first. For example, a line "CAT", tab, "A/B/.../P" gives answer "CAT"
 * and quizWord[0] "A".
 */
using UnityEngine;

public class QuizData {
	
}

public class MoMoQuizData : QuizDataInterface {
	public string answer;
	public string[] quizWord;

	/*
	 * Check Exam form
	 * format: "quizAnswer\tquizExam/quizExam/quizExam/..."  0~9, A~G
	 * Count of exam is always 16
	 */
	public bool IsClear(string source) {
		if (source == null)
			return false;

		string[] splitedLine = source.Split('\t');

		// A second tab anywhere in the line also fails this check.
		if (splitedLine.Length != 2)
			return false;

		string[] splitedExams = splitedLine[1].Split('/');

		if (splitedExams.Length != 16) {
			Debug.LogError("Exam is Not Wrong!!"+splitedExams.Length);
			return false;
		}
			

		return true;
	}

	public void AcceptQuiz(string source) {
		string[] splitedLine = source.Split('\t');
		string[] exams = splitedLine[1].Split('/');

		this.answer = splitedLine[0];
		this.quizWord = new string[16];

		for (int i = 0; i < this.quizWord.Length; i++) {
			this.quizWord[i] = exams[i];
		}
	}
}
