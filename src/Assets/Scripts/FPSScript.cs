/*
 * Counts frames each Update and, once summed frame time reaches one second, stores that count as
 * the frames per second shown in the UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSScript : MonoBehaviour {
    private const string FPS = "FPS ";

    public Text fpsText;

    private float fCount;
    private float dt;

    /// <summary>
    /// Keeps the last full second's count, so the text reads 0 until the first second has passed.
    /// </summary>
    private volatile float fps;

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        fCount += 1;

        //アップデートの時間を渡して足しこんでいく
        dt += Time.deltaTime;

        //updateごとに加算していた変数に1秒溜まったとき
        if (dt >= 1.0f)
        {
            /*秒を足しこんでいた変数をリセットする*/
            dt = 0;

            //丁度1秒の時のフレーム数が欲しいのでそれまで足してきた数を代入して
            fps = fCount;

            //初期化
            fCount = 0;
        }

        //表示
        fpsText.text = fps.ToString();
	}


}
