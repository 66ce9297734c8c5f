using UnityEngine;
using TMPro;

public class ChackRallara : MonoBehaviour
{
    private const string targetWord = "chilli";
    private string inputString = "";
    public bool rallaraOn;
    public TextMeshProUGUI text;
    public static ChackRallara instance;

    void Awake(){
        instance = this;
    }

    void Update()
    {
        // Check for keypress
        if (Input.anyKeyDown)
        {
            // Get the input string
            string input = Input.inputString;

            // Check if a backspace key was pressed
            foreach (char c in input)
            {
                if (c == '\b') // Backspace character
                {
                    // Remove the last character from inputString if not empty
                    if (inputString.Length > 0)
                    {
                        inputString = inputString.Substring(0, inputString.Length - 1);
                    }
                }
                else if (c == '\n' || c == '\r') // Enter or return key
                {
                    // Check the word when enter or return key is pressed
                    CheckWord();
                    inputString = ""; // Clear the input string
                }
                else
                {
                    // If a non-backspace key was pressed, append the character to inputString
                    inputString += c;
                }
            }
        }
    }

    void CheckWord()
    {
        // Check if the input string ends with the target word
        if (
            inputString.Length >= targetWord.Length && 
            inputString.Substring(inputString.Length - targetWord.Length).ToLower() == targetWord.ToLower()
        )
        {
            if(!rallaraOn){
                text.text = "Chilli mode enabled!";
                text.gameObject.SetActive(false);
                text.gameObject.SetActive(true);
                rallaraOn = true;
            }
            else{
                text.text = "Damn, turning Chilli mode off";
                text.gameObject.SetActive(false);
                text.gameObject.SetActive(true);
                rallaraOn = false;
            }
        }
        else
        {
            Debug.Log("Incorrect input.");
        }
    }
}
