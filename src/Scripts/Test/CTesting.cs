/*
 * Each frame, copies the pixel at (32, 32) of this sprite's texture into another renderer's color;
 * GetPixel needs the texture to be readable.
 */
using UnityEngine;

public class CTesting : MonoBehaviour
{
    SpriteRenderer _spriteRenderer;

    public SpriteRenderer spriteRe;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        spriteRe.color = _spriteRenderer.sprite.texture.GetPixel(32,32);
    }
}
