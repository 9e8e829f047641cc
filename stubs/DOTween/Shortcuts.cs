// Stand-in for the DOTween shortcuts the game calls: Transform.DOMove/DOMoveY/DOScale/DOShakePosition,
// Material.DOFloat/DOFade, Module UI's Image.DOFillAmount/DOFade and RectTransform.DOJumpAnchorPos,
// DOTween Pro's TMP_Text.DOFade, and Component.DOKill. Linear interpolation from the value at start to the end value.
// Does not do the other shortcuts, easing, snapping or vibrato/randomness settings of the shake.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.position;
                tw.apply = f => target.position = start + (endValue - start) * f;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.position.y;
                tw.apply = f =>
                {
                    var p = target.position;
                    p.y = Lerp(start, endValue, f);
                    target.position = p;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.localScale;
                tw.apply = f => target.localScale = start + (endValue - start) * f;
            });
        }

        /// <summary>Random x/y offsets up to strength (fading out) around the start position; back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.position;
                tw.apply = f =>
                {
                    float s = strength * (1 - f);
                    target.position = f >= 1 ? start : start + new Vector3(Random.Range(-s, s), Random.Range(-s, s), 0);
                };
            });
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.GetFloat(property);
                tw.apply = f => target.SetFloat(property, Lerp(start, endValue, f));
            });
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Fade(target, endValue, duration, () => target.color, c => target.color = c);
        }

        /// <summary>The DOFade shortcuts' one body: the alpha of the color read by get, from its value at start to endValue, written back by set.</summary>
        internal static Tweener Fade(UnityEngine.Object target, float endValue, float duration, System.Func<Color> get, System.Action<Color> set)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = get().a;
                tw.apply = f =>
                {
                    var c = get();
                    c.a = Lerp(start, endValue, f);
                    set(c);
                };
            });
        }
    }

    /// <summary>DOTween's Module UI shortcuts.</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.fillAmount;
                tw.apply = f => target.fillAmount = start + (endValue - start) * f;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Fade(target, endValue, duration, () => target.color, c => target.color = c);
        }

        /// <summary>Stops the target's tweens where they are; their OnComplete does not run.</summary>
        public static int DOKill(this Component target)
        {
            return TweenRunner.Kill(target);
        }

        /// <summary>Moves anchoredPosition linearly to endValue with numJumps upward hops of height jumpPower.</summary>
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                var start = target.anchoredPosition;
                int jumps = numJumps < 1 ? 1 : numJumps;
                tw.apply = f =>
                {
                    float g = f * jumps - (int)(f * jumps);
                    if (f >= 1) g = 0;
                    var p = start + (endValue - start) * f;
                    p.y += jumpPower * 4 * g * (1 - g);
                    target.anchoredPosition = p;
                };
            });
        }
    }

    /// <summary>DOTween Pro's TextMesh Pro shortcuts.</summary>
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return ShortcutExtensions.Fade(target, endValue, duration, () => target.color, c => target.color = c);
        }
    }
}
