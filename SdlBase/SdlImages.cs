namespace SdImages {
    // the product's shared image list; nothing here reads an image from it
    public class SdlImages {
    }
}
