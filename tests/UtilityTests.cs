/*
 * Exercises the Common extension methods, one group per test: string and path helpers, enumerable
 * and query helpers, text setters, component helpers, and timing, asset loading, animation curve,
 * animator and material helpers. Each test builds the game objects and components it needs on the
 * spot and checks the results against fixed values; the timing checks advance the host clock with
 * Host.Run and Host.Step.
 */
using System;
using System.Collections;
using System.Linq;
using Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UtilityTests : SceneTest
{
    [Fact]
    public void StringsAndPaths()
    {
        Assert.Equal("<color=red>hp</color>", "hp".Red());
        Assert.Equal("SnakeCase", "snake_case".SnakeToPascalCase());
        Assert.Equal(("A", "Ab"), ("a".ToTitleCase(), "ab_".SnakeToPascalCase()));
        Assert.Equal("pascal_case", "PascalCase".PascalToSnakeCase());
        Assert.Equal("a, b", StringExtension.Combine(", ", "a", "b"));
        // Full-width digits come back as ASCII digits.
        Assert.Equal("123", "１２３".ToUpperNum());
        // Padding counts bytes in code page 65001 rather than characters: é fills 2 of the 5
        // bytes, so 3 spaces are added.
        Assert.Equal("   é", "é".PadLeftInBytes(5, 65001));   // é is 2 bytes in UTF-8
        // Pieces are 3 characters long, with the remainder in the last one.
        Assert.Equal(new[] { "abc", "de" }, "abcde".SubstringAtCount(3));
        Assert.Equal("a/b", "a/b/c".SplitLast('/'));
        // SplitFirst gives null, not the whole string, when the separator is absent.
        Assert.Null("abc".SplitFirst('/'));
        Assert.Equal("x", "".Append("x"));
        Assert.Equal("dir/file", PathExtension.GetPathWithOutExtension("dir/file.tar.gz"));
    }

    [Fact]
    public void EnumerablesAndLinq()
    {
        Assert.Equal(7, new[] { 1, 7, 9, 12 }.NearestLess(8));
        Assert.Equal(7, new[] { 9, 7 }.NearestLess(8));   // 9 is as near, but not less
        Assert.Empty(((int[])null).OrEmptyIfNull());
        Assert.Contains(new[] { 4, 5, 6 }.RandomAt(), new[] { 4, 5, 6 });
        var query = new[] { 1, 2, 3 }.AsQueryable();
        // WhereIf applies the filter only when its flag is true; with false all 3 items pass.
        Assert.Equal(new[] { 3 }, query.WhereIf(true, n => n > 2));
        Assert.Equal(3, query.WhereIf(false, n => n > 2).Count());
    }

    [Fact]
    public void TextsKeepTheirHyperlinksAndTmpSetsSafely()
    {
        var text = new GameObject("text").AddComponent<Text>();
        const string LINK = "see <a href=\"https://example.invalid\">here</a> now";
        text.SetTextWithEllipsis(LINK);
        Assert.Equal(LINK, text.text);
        // A link whose closing tag is missing is still set unchanged.
        text.SetTextWithEllipsis("see <a href=\"https://example.invalid\">here");   // no closing tag
        Assert.Equal("see <a href=\"https://example.invalid\">here", text.text);
        text.SetTextWithEllipsis(null);
        Assert.Equal("", text.text);
        var tmp = new GameObject("tmp").AddComponent<TextMeshProUGUI>();
        tmp.SafeSetText("<b>bold</b>");
        Assert.Equal("<b>bold</b>", tmp.text);
    }

    [Fact]
    public void ComponentExtensions()
    {
        var go = new GameObject("go");
        var body = go.AddComponent<Rigidbody>();
        body.SetPositionY(2f);
        body.SetPositionXY(1f, 3f);
        Assert.Equal(new Vector3(1f, 3f, 0f), go.transform.position);
        var collider = go.AddComponent<BoxCollider>();
        collider.SetEnabled(false);
        Assert.False(collider.IsEnabled());
        var group = go.AddComponent<CanvasGroup>();
        group.SetVisible(false, true);
        Assert.Equal((0f, false), (group.alpha, group.blocksRaycasts));
        // The one-argument call sets alpha to 1 but does not turn raycast blocking back on.
        group.SetVisible(true);
        Assert.Equal((1f, false), (group.alpha, group.blocksRaycasts));
        var image = go.AddComponent<Image>();
        image.SetAlpha(0.25f);
        Assert.Equal(0.25f, image.color.a);
        var slider = go.AddComponent<Slider>();
        var notified = 0;
        slider.onValueChanged.AddListener(_ => notified++);
        // Calling it through SliderExtension picks the extension even if Slider declares an
        // instance method of the same signature, which C# would otherwise prefer.
        SliderExtension.SetValueWithoutNotify(slider, 0.5f);
        Assert.Equal((0.5f, 0), (slider.value, notified));
        Assert.Equal("go(Clone)", new Texture { name = "go" }.Copy().name);

        var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
        scroll.content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
        scroll.content.sizeDelta = new Vector2(100f, 400f);
        var item = new GameObject("item", typeof(RectTransform)).GetComponent<RectTransform>();
        item.localPosition = new Vector3(0f, -150f, 0f);
        scroll.ScrollItemVisible(item);
        Assert.Equal(new Vector2(0f, 0.5f), scroll.normalizedPosition);
        scroll.content.sizeDelta = new Vector2(400f, 400f);   // wider than the view too
        item.localPosition = new Vector3(0f, -1000f, 0f);
        scroll.ScrollItemVisible(item);
        Assert.Equal(1f, scroll.normalizedPosition.y);
        scroll.content.sizeDelta = new Vector2(400f, 100f);   // as high as the view
        item.localPosition = Vector3.zero;
        // When the content is no higher than the view there is nothing to scroll, and the vertical
        // position is 0.
        scroll.ScrollItemVisible(item);
        Assert.Equal(0f, scroll.normalizedPosition.y);
    }

    [Fact]
    public void TimingCurvesAnimatorAndMaterials()
    {
        // The Animator is added first so that GetComponent on the behaviour finds it on the same
        // object later.
        var behaviour = new GameObject("timer").AddComponent<Animator>().gameObject.AddComponent<MonoBehaviour>();
        var invoked = false;
        behaviour.Invoke(() => invoked = true, 0.5f);
        Host.Run(0.4f);
        Assert.False(invoked);
        // The callback fires between 0.4 s and 0.6 s, in line with its 0.5 s delay.
        Host.Run(0.2f);
        Assert.True(invoked);

        TextAsset loaded = null;
        behaviour.StartCoroutine(behaviour.LoadAsync<TextAsset>("GameData", asset => loaded = asset));
        Host.Step();
        Assert.Contains("MonsterPowerParams", loaded.text);

        Assert.Equal(2.5f, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(2.5f, 1f)).EndTime());
        var animator = behaviour.GetComponent<Animator>();
        animator.Play("Attack");
        Assert.False(animator.IsEnd());
        Host.Run(1.1f);
        Assert.True(animator.IsEnd());

        var material = new Material();
        RuntimeLitShaderParamChanger.ChangeTransparency(material, true);
        Assert.Equal((int)UnityEngine.Rendering.BlendMode.SrcAlpha, material.GetInt("_SrcBlend"));
        Assert.Equal((int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha, material.GetInt("_DstBlend"));
        // 3000 and 2000 are Unity's Transparent and Geometry render queues.
        Assert.Equal((true, 3000), (material.IsKeywordEnabled("_SURFACE_TYPE_TRANSPARENT"), material.renderQueue));
        RuntimeLitShaderParamChanger.ChangeTransparency(material, false);
        // Turning transparency off restores depth writing, clears the keyword and returns the
        // queue to 2000.
        Assert.Equal((1, false, 2000), (material.GetInt("_ZWrite"), material.IsKeywordEnabled("_SURFACE_TYPE_TRANSPARENT"), material.renderQueue));
    }
}
