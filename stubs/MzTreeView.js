// Stand-in for the MzTreeView tree script, which is not to be had: just what the function-tree views
// call. tree.nodes["parentID_funID"] = "text:name;" adds a node; toString() writes the nodes out as
// nested lists under their parents.
function MzTreeView(name) {
    this.name = name;
    this.nodes = {};
}

MzTreeView.prototype.toString = function () {
    var children = {}, ids = {};
    for (var key in this.nodes) {
        var pair = key.split("_"), text = /text:([^;]*)/.exec(this.nodes[key]);
        (children[pair[0]] = children[pair[0]] || []).push({ id: pair[1], text: text ? text[1] : "" });
        ids[pair[1]] = true;
    }
    function list(parent) {
        var items = children[parent], html = "<ul>";
        for (var i = 0; i < items.length; i++) {
            var label = document.createElement("span");
            label.textContent = items[i].text;
            html += "<li>" + label.outerHTML + (children[items[i].id] ? list(items[i].id) : "") + "</li>";
        }
        return html + "</ul>";
    }
    var html = "";
    for (var parent in children) if (!ids[parent]) html += list(parent);
    return html;
};
