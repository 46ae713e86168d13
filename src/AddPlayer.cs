/*
 * Holds one bowling player's game state as a list of FrameManager frames. Each frame stores its
 * shots and a Normal, Spare or Strike state, all filled in by other code. UpdateScore walks the
 * frames and writes each frame's score as a string into finalScoreList once the later shots its
 * bonus needs exist. It then rebuilds cumulative totals in finalTotalScoreList up to the first
 * unresolved frame. init clears the frame and score lists and resets frame to 1; IsAllFramesDone
 * compares frame with maxFrames.
 */
using System.Collections.Generic;
[System.Serializable]
public class AddPlayer
{
    public string playerName = string.Empty;
    public bool isBallSelectionDone;
    public List<int> selectedBallIndexes;
    public int shotNumber;
    public int maxFrames = 10;
    public List<FrameManager> frames = new List<FrameManager>();
    public List<string> finalScoreList = new List<string>();
    public List<string> finalTotalScoreList = new List<string>();
    public int frame;
    public int targetScore;
    /// <summary>
    /// Leaves playerName, selectedBallIndexes and targetScore unchanged.
    /// </summary>
    public void init()
    {
        isBallSelectionDone = false;
        shotNumber = 0;
        maxFrames = 10;
        frame = 1;
        frames.Clear();
        finalScoreList.Clear();
        finalTotalScoreList.Clear();
    }

    public bool IsAllFramesDone()
    {
        // frame counts from 1, so with maxFrames 10 this becomes true once frame reaches 11.
        if (frame > maxFrames)
            return true;
        return false;
    }

    public void UpdateScore()
    {
        for (int i = 0; i < frames.Count; i++)
        {
            // Adds one empty entry per pass, so index i exists before it is written; an entry
            // stays empty until its frame can be scored.
            if (finalScoreList.Count < frames.Count) finalScoreList.Add(string.Empty);
            // A frame in state None matches no case, so its entry stays empty and halts the
            // running totals below.
            switch (frames[i].state)
            {
                case FrameState.Normal:
                    // A plain frame scores its own pins, e.g. shots 3 and 4 give "7".
                    finalScoreList[i] = frames[i].sum() + string.Empty;
                    break;
                case FrameState.Spare:
                    // A tenth-frame spare waits for its third shot, e.g. 5, 5, 7 gives 17.
                    if (i == maxFrames - 1 )
                    {
                        if(frames[i].shotScore.Count >= 3)
                            finalScoreList[i] = (10 + frames[i].shotScore[2]) + string.Empty;
                    }
                    if(i + 1 >= frames.Count){break;}
                    // Otherwise the spare bonus is the next frame's first shot, e.g. 6, 4 then 3
                    // gives 13.
                    if(frames[i+1].shotScore.Count >= 1)
                        finalScoreList[i] = (10 + frames[i + 1].shotScore[0]) + string.Empty;
                    break;
                case FrameState.Strike:
                    // A tenth-frame strike scores its three shots once all exist, e.g. 10, 10, 10
                    // gives 30.
                    if (i == maxFrames - 1 )
                    {
                        if (frames[i].shotScore.Count >= 3)
                        finalScoreList[i] = frames[i].sum() + string.Empty;
                    }
                    else if (i == maxFrames - 2  )
                    {
                        if (i + 1 >= frames.Count) { break; }
                        // In the ninth frame both bonus shots come from the tenth frame, which can
                        // hold a strike plus further shots.
                        switch (frames[i + 1].state)
                        {
                            case FrameState.Normal:
                                finalScoreList[i] = (10 + frames[i + 1].sum()) + string.Empty;
                                break;
                            case FrameState.Spare:
                                // A spare next frame adds exactly 10 pins, so the total is 20.
                                finalScoreList[i] = (20) + string.Empty;
                                break;
                            case FrameState.Strike:
                                // After a tenth-frame strike the second bonus is that same frame's
                                // second shot, e.g. 10 then 10, 7 gives 27.
                                if(frames[i + 1].shotScore.Count >= 2)
                                    finalScoreList[i] = (20 + frames[i + 1].shotScore[1]) + string.Empty;
                                break;
                        }
                    }
                    else if (i == maxFrames - 3)
                    {
                        if (i + 1 >= frames.Count) { break; }
                        // Same rules as the general case below, but the strike-strike path first
                        // checks that the tenth frame already has a shot.
                        switch (frames[i + 1].state)
                        {
                            case FrameState.Normal:
                                finalScoreList[i] = (10 + frames[i + 1].sum()) + string.Empty;
                                break;
                            case FrameState.Spare:
                                finalScoreList[i] = (20) + string.Empty;
                                break;
                            case FrameState.Strike:
                                if (i + 2 >= frames.Count) { break; }
                                if(frames[i + 2].shotScore.Count >= 1)
                                    finalScoreList[i] = (20 + frames[i + 2].shotScore[0]) + string.Empty;
                                break;
                        }
                    }
                    else
                    {
                        if (i + 1 >= frames.Count) { break; }
                        switch (frames[i + 1].state)
                        {
                            case FrameState.Normal:
                                finalScoreList[i] = (10 + frames[i + 1].sum()) + string.Empty;
                                break;
                            case FrameState.Spare:
                                finalScoreList[i] = (20) + string.Empty;
                                break;
                            case FrameState.Strike:
                                if (i + 2 >= frames.Count) { break; }
                                // Two strikes in a row take the first shot two frames on, e.g. 10,
                                // 10, 7 gives 27.
                                finalScoreList[i] = (20 + frames[i + 2].shotScore[0]) + string.Empty;
                                break;
                        }
                    }
                    break;



            }
        }
        int temp = 10;
        for (int i = 0; i < finalScoreList.Count; i++)
        {
            // Stops at the first empty entry, so no total is shown past a frame still waiting for
            // bonus shots.
            if(!int.TryParse(finalScoreList[i], out temp))
                break;

            if (i >= finalTotalScoreList.Count) finalTotalScoreList.Add(string.Empty);

            int d = 0;
            int totalScore = 0;

            // Re-sums entries 0 through i each time, e.g. "17", "9" give totals "17", "26".
            while (d <= i)
            {
                totalScore += int.Parse(finalScoreList[d]);
                d++;
            }

            finalTotalScoreList[i] = totalScore + string.Empty;
        }
    }
}

[System.Serializable]
public class FrameManager
{
    /// <summary>
    /// sum adds these raw pin counts and is used for plain frames and tenth-frame strikes.
    /// </summary>
    public List<int> shotScore = new List<int>();
    public List<string> shotScoreToDisplay = new List<string>();
    public string frameScore = string.Empty;
    public FrameState state = FrameState.Normal;
    public int sum()
    {
        int s = 0;
        for (int i = 0; i < shotScore.Count; i++)
        {
            s += shotScore[i];
        }
        return s;
    }
}

public enum FrameState
{
    None,
    Normal,
    Spare,
    Strike
}
