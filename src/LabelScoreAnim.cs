/*
 * Scales a pooled label along scaleStrength, timed from Awake or the last Reset, and returns it to
 * its ssObjectPool after lifeTime seconds; Reset restores the scale and full alpha for reuse.
 */
using UnityEngine;

public class LabelScoreAnim : MonoBehaviour
{   
   
    /* 变量.. */
    public float lifeTime = 5.0f;
    
    public AnimationCurve scaleStrength;

    protected Vector3 originalScale;
    protected Transform labelTrans;
    
    protected UILabel label;
    
    protected float lastTime;
    
    /* 事件处理函数.. */
    protected virtual void Awake()
    {
        labelTrans = this.transform;
        originalScale = labelTrans.localScale;
        label = transform.GetComponent<UILabel>();

		lastTime = Time.time;
    }
    
    protected virtual void Update()
    {
    	
    	
    	float curStrength = scaleStrength.Evaluate(Time.time - lastTime);
        // Scaling each axis by the same curve value keeps the label's original proportions.
        labelTrans.localScale = Vector3.Scale(new Vector3(curStrength, curStrength, curStrength), originalScale);
        
        if(Time.time > lastTime + lifeTime)
        {
            transform.GetComponent<ssObjectPool>().Recycle();
        }
    }

    /* 元素初始化.. */
    public virtual void Reset()
    {
    	lastTime = Time.time;
        labelTrans.localScale = originalScale;
        label.alpha = 1;
        
    }
}
