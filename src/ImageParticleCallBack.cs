/// <summary>
/// Called with the image particle whose run has ended.
/// </summary>
public delegate void ImageParticleCallBack(ImageParticle particle);
