/*
 * Drives a Slider from a bound property: the constructor applies the current value at once, and
 * each later Execution applies it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderPropBindingOperation : PropBindingOperation
{

    Slider slider; //滑动条组件
    float sliderValueScale;//放大倍数

    public SliderPropBindingOperation(Slider target, NetObject netobj, float scale, params string[] propNames) : base(netobj, propNames)
    {
        this.slider = target;
        this.sliderValueScale = scale;

        //初始化
        Execution();
    }
    public override void Execution()
    {
        if (this.slider == null)
        {
            return;
        }
        // Only the first bound property is read, divided by the scale; e.g. 500 with scale 100
        // gives 5.
        this.slider.value = GameConvert.FloatConvert(prop_list[0].prop_value, 0f) / sliderValueScale;
    }
}
