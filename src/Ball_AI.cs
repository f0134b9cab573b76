/// <summary>
/// AI 대전(Scene_InGameGlobal_AI)용 공. 공의 상태 머신과 물리는 Ball 과 같으며,
/// 현재 공(instance)도 Ball.instance 하나를 같이 쓴다.
/// </summary>
public class Ball_AI : Ball
{
    public static new Ball_AI instance
    {
        get { return Ball.instance as Ball_AI; }
        set { Ball.instance = value; }
    }
}
