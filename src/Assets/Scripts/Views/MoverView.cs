using UnityEngine;

public class MoverView : View {

    public MoverView() {
    }
}
