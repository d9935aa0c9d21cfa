/*
 * Shows a list of messages in turn, using the base class's message display. It freezes the
 * player's animation and sets OpenInventory.menuNow to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageController : FieldObjectBase
{
    //会話内容
    [SerializeField]
    private List<string> messages;

    //PlayerAnim止める
    private Animator animM;

    protected override IEnumerator OnAction()
    {
        OpenInventory.menuNow = 1;
        animM = GameObject.FindWithTag("Player").GetComponent<Animator>();
        animM.speed = 0;
        animM.SetBool("run", false);

        for (int i = 0; i < messages.Count; i++)
        {
            // Each message starts a frame after the Submit press that advanced the previous one.
            yield return null;

            //会話ウィンドウに会話内容を表示する
            showMessage(messages[i]);

            //会話ウィンドウを閉じるまで入力をストップする
            yield return new WaitWhile(() => isDisplayingMessage);

            //文章送り
            yield return new WaitUntil(() => Input.GetButtonDown("Submit"));
        }
    }
}
