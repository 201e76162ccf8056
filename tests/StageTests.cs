using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class StageTests : Play
{
    [Fact]
    public void Explore()
    {
        Start();
        ToStage();
        var gm = Find<GameManager>("GameManager");
        var log = new System.Text.StringBuilder();
        for (int t = 0; t < 150; t++)
        {
            Wait(1);
            log.AppendLine($"t={t} scene={Scene} wave={gm.waveNum} hp={gm.currentHp:0} enemies={GameObject.FindGameObjectsWithTag("Enemy").Length} ahriX={gm.ahri.transform.position.x:0.0} ts={Time.timeScale} res={gm.resultPanel.activeSelf} gold={gm.sumOfStageGold} exp={gm.sumOfStageExp} tut={Data.stageTutorialClear}");
            if (gm.resultPanel.activeSelf) break;
        }
        System.IO.File.WriteAllText("/tmp/explore/log.txt", log.ToString() + "\n" + output.ToString());
    }
}
