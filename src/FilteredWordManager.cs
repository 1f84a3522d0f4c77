/*
 * Loads two lists of filtered terms from text resources and masks those terms in text. Each list
 * becomes a dictionary from a lowercase term to a run of asterisks of the same length. FilterWords
 * tests every substring of each space-separated word against the word list, capped by the longest
 * term's length. FilterName does a case-insensitive literal replace of every term in the name
 * list. LoadFilteredWords must run before FilterWords, because it sets the length cap as well as
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch;
using System.IO;
using System.Text.RegularExpressions;

public static class FilteredWordManager
{
    /// <summary>
    /// Word list used by FilterWords; each load replaces it wholesale.
    /// </summary>
    private static Dictionary<string, string> FilteredWordsDictionary = new Dictionary<string, string>();
    private static Dictionary<string, string> FilteredNamesDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Length of the longest word-list key; FilterWords stops growing a candidate once it is longer
    /// than this.
    /// </summary>
    private static int longestKeyLength;
    
    public static void LoadFilteredWords(Action onFinishedCallback, Action onErrorCallback)
    {
        string fileName = "filteredwords";
        bool k_UsingLocalFiles = false;
        // The flag is set before it is tested, so the resource path is always
        // ManifestFiles/filteredwords, in the editor or not.
        k_UsingLocalFiles = true;
        string filePath = string.Empty;
        if (Application.isEditor || k_UsingLocalFiles)
        {
            filePath = "ManifestFiles/" + fileName;
        }

        UnityEngine.Debug.Log("Loading GameData from localfile: " + fileName);
        TextAsset textAsset = Resources.Load<TextAsset>(filePath);
        var jsonString = textAsset.text;

        FilteredWordsDictionary = ParseProfanityFile(jsonString);
        // Takes the longest key's length, e.g. keys "ab" and "abcd" give 4. First throws if the
        // file yielded no entries.
        longestKeyLength = FilteredWordsDictionary.OrderByDescending(s => s.Key.Length).First().Key.Length;

        if (onFinishedCallback != null)
        {
            onFinishedCallback();
        }
        
    }

    public static void LoadFilteredNames(Action onFinishedCallback, Action onErrorCallback)
    {
        string fileName = "filterednames";
        bool k_UsingLocalFiles = false;
        k_UsingLocalFiles = true;
        string filePath = string.Empty;
        if (Application.isEditor || k_UsingLocalFiles)
        {
            filePath = "ManifestFiles/" + fileName;
        }

        UnityEngine.Debug.Log("Loading GameData from localfile: " + fileName);
        TextAsset textAsset = Resources.Load<TextAsset>(filePath);
        var jsonString = textAsset.text;

        FilteredNamesDictionary = ParseProfanityFile(jsonString);

        if (onFinishedCallback != null)
        {
            onFinishedCallback();
        }

    }

    /// <summary>
    /// For each word and each start position, grows a candidate one character at a time. Whenever
    /// the candidate's lowercase form is a key, every occurrence of that exact-case candidate in
    /// the word is replaced. E.g. with key "bad", the word "Badly" yields "Bad" at start 0 and
    /// becomes "***ly", and later start positions read the updated word. Splitting on single spaces
    /// and joining with one space keeps runs of spaces, and punctuation stays inside the word.
    /// </summary>
    public static string FilterWords(string text)
    {
        string[] words = text.Split(' ');
        string subText = string.Empty;
        string foundWord = string.Empty;
        for(int i = 0; i < words.Length; i++)
        {
            for(int j = 0; j < words[i].Length; j++)
            {
                foundWord = string.Empty;
                subText = words[i].Substring(j, words[i].Length - j);
                
                for (int k = 0; k < subText.Length; k++)
                {
                    if(foundWord.Length <= longestKeyLength)
                    {
                        foundWord += subText[k];
                        if (FilteredWordsDictionary.ContainsKey(foundWord.ToLowerInvariant()))
                        {
                            words[i] = words[i].Replace(foundWord, FilteredWordsDictionary[foundWord.ToLowerInvariant()]);
                        }
                    }
                    
                }
            }
        }

        return String.Join(" ", words);
    }
    
    /// <summary>
    /// Replaces each name-list term anywhere in the text, ignoring case, with its asterisks;
    /// Regex.Escape makes the term match literally. Null or empty text and empty keys are passed
    /// over.
    /// </summary>
    public static string FilterName(string text)
    {
        foreach (var pair in FilteredNamesDictionary)
        {
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(pair.Key))
            {
                text = Regex.Replace(text, Regex.Escape(pair.Key), pair.Value, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }
        }

        return text;
    }

    /// <summary>
    /// Reads one term per line. Empty lines and lines starting with "--" are skipped, but that test
    /// runs before trimming, so an indented "--" line is kept. Terms are trimmed and lowercased, a
    /// whitespace-only line becomes an empty key, and later duplicates are ignored.
    /// </summary>
    private static Dictionary<string, string> ParseProfanityFile(string languageFileContent)
    {
        Dictionary<string, string> languageDic = new Dictionary<string, string>();
        using (StringReader reader = new StringReader(languageFileContent))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!string.IsNullOrEmpty(line) && !line.StartsWith("--"))
                {
                    line = line.Trim();
                    line = line.ToLowerInvariant();
                    if (!languageDic.ContainsKey(line))
                    {
                        languageDic.Add(line, new string('*',line.Length));
                    }
                }
            }
        }
        return languageDic;
    }
}
